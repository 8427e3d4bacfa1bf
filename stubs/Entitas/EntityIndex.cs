// Stand-in for Entitas (ECS library): finds all entities whose component holds a given key.
using System;
using System.Collections.Generic;

namespace Entitas {

    public class EntityIndex<TEntity, TKey> : AbstractEntityIndex<TEntity, TKey> where TEntity : class, IEntity {

        readonly Dictionary<TKey, HashSet<TEntity>> _index = new Dictionary<TKey, HashSet<TEntity>>();

        public EntityIndex(string name, IGroup<TEntity> group, Func<TEntity, IComponent, TKey> getKey)
            : base(name, group, getKey) {
        }

        /// <summary>
        /// The live set for the key; empty when no entity has it.
        /// </summary>
        public HashSet<TEntity> GetEntities(TKey key) {
            HashSet<TEntity> entities;
            if (!_index.TryGetValue(key, out entities)) {
                entities = new HashSet<TEntity>();
                _index.Add(key, entities);
            }
            return entities;
        }

        protected override void AddEntity(TEntity entity, IComponent component) {
            if (GetEntities(_getKey(entity, component)).Add(entity)) {
                entity.Retain(this);
            }
        }

        protected override void RemoveEntity(TEntity entity, IComponent component) {
            if (GetEntities(_getKey(entity, component)).Remove(entity)) {
                entity.Release(this);
            }
        }
    }
}
