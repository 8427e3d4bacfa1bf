// Stand-in for Entitas (ECS library): the shared part of entity indices, following a group by a key taken from a component.
using System;

namespace Entitas {

    public abstract class AbstractEntityIndex<TEntity, TKey> : IEntityIndex where TEntity : class, IEntity {

        readonly string _name;
        protected readonly Func<TEntity, IComponent, TKey> _getKey;

        /// <summary>
        /// getKey gets the component that changed: the old one when an entity leaves the group, the new one when it
        /// joins, so a replace moves the entity from its old key to its new one.
        /// </summary>
        protected AbstractEntityIndex(string name, IGroup<TEntity> group, Func<TEntity, IComponent, TKey> getKey) {
            _name = name;
            _getKey = getKey;
            foreach (var entity in group.GetEntities()) {
                AddEntity(entity, entity.GetComponent(group.matcher.indices[0]));
            }
            group.OnEntityAdded += (g, entity, index, component) => AddEntity(entity, component);
            group.OnEntityRemoved += (g, entity, index, component) => RemoveEntity(entity, component);
        }

        public string name { get { return _name; } }

        protected abstract void AddEntity(TEntity entity, IComponent component);

        protected abstract void RemoveEntity(TEntity entity, IComponent component);

        public override string ToString() {
            return _name;
        }
    }
}
