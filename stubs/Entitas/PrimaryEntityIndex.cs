// Stand-in for Entitas (ECS library): finds the one entity whose component holds a given key.
using System;
using System.Collections.Generic;

namespace Entitas {

    public class PrimaryEntityIndex<TEntity, TKey> : AbstractEntityIndex<TEntity, TKey> where TEntity : class, IEntity {

        readonly Dictionary<TKey, TEntity> _index = new Dictionary<TKey, TEntity>();

        public PrimaryEntityIndex(string name, IGroup<TEntity> group, Func<TEntity, IComponent, TKey> getKey)
            : base(name, group, getKey) {
        }

        /// <summary>
        /// The entity with the key, or null.
        /// </summary>
        public TEntity GetEntity(TKey key) {
            TEntity entity;
            _index.TryGetValue(key, out entity);
            return entity;
        }

        protected override void AddEntity(TEntity entity, IComponent component) {
            var key = _getKey(entity, component);
            if (_index.ContainsKey(key)) {
                throw new EntitasException("Cannot add " + entity + " to primary index '" + name + "'!",
                    "Key '" + key + "' already belongs to " + _index[key] + ".");
            }
            _index.Add(key, entity);
            entity.Retain(this);
        }

        protected override void RemoveEntity(TEntity entity, IComponent component) {
            var key = _getKey(entity, component);
            TEntity owner;
            if (_index.TryGetValue(key, out owner) && owner == entity) {
                _index.Remove(key);
                entity.Release(this);
            }
        }
    }
}
