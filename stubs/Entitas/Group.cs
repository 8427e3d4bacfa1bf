// Stand-in for Entitas (ECS library): a group kept current by its context as entities gain, lose or replace components.
using System.Collections;
using System.Collections.Generic;

namespace Entitas {

    public class Group<TEntity> : IGroup<TEntity> where TEntity : class, IEntity {

        public event GroupChanged<TEntity> OnEntityAdded;
        public event GroupChanged<TEntity> OnEntityRemoved;

        readonly IMatcher<TEntity> _matcher;
        readonly HashSet<TEntity> _entities = new HashSet<TEntity>();
        TEntity[] _entitiesCache;
        TEntity _singleEntityCache;

        public Group(IMatcher<TEntity> matcher) {
            _matcher = matcher;
        }

        public int count { get { return _entities.Count; } }
        public IMatcher<TEntity> matcher { get { return _matcher; } }

        /// <summary>
        /// Adds or drops the entity by the matcher without raising events; used when the group is created.
        /// </summary>
        public void HandleEntitySilently(TEntity entity) {
            if (_matcher.Matches(entity)) {
                AddEntity(entity);
            } else {
                RemoveEntity(entity);
            }
        }

        /// <summary>
        /// Called when the component at index was added or removed.
        /// </summary>
        public void HandleEntity(TEntity entity, int index, IComponent component) {
            if (_matcher.Matches(entity)) {
                if (AddEntity(entity) && OnEntityAdded != null) {
                    OnEntityAdded(this, entity, index, component);
                }
            } else if (_entities.Contains(entity)) {
                _entities.Remove(entity);
                InvalidateCaches();
                if (OnEntityRemoved != null) {
                    OnEntityRemoved(this, entity, index, component);
                }
                entity.Release(this);
            }
        }

        /// <summary>
        /// Called when the component at index was replaced: listeners see it leave with the old component and
        /// come back with the new one.
        /// </summary>
        public void UpdateEntity(TEntity entity, int index, IComponent previousComponent, IComponent newComponent) {
            if (_entities.Contains(entity)) {
                if (OnEntityRemoved != null) {
                    OnEntityRemoved(this, entity, index, previousComponent);
                }
                if (OnEntityAdded != null) {
                    OnEntityAdded(this, entity, index, newComponent);
                }
            }
        }

        bool AddEntity(TEntity entity) {
            if (!_entities.Add(entity)) {
                return false;
            }
            InvalidateCaches();
            entity.Retain(this);
            return true;
        }

        void RemoveEntity(TEntity entity) {
            if (_entities.Remove(entity)) {
                InvalidateCaches();
                entity.Release(this);
            }
        }

        void InvalidateCaches() {
            _entitiesCache = null;
            _singleEntityCache = null;
        }

        public TEntity[] GetEntities() {
            if (_entitiesCache == null) {
                _entitiesCache = new TEntity[_entities.Count];
                _entities.CopyTo(_entitiesCache);
            }
            return _entitiesCache;
        }

        public List<TEntity> GetEntities(List<TEntity> buffer) {
            buffer.Clear();
            buffer.AddRange(_entities);
            return buffer;
        }

        /// <summary>
        /// The one entity of the group, or null when it is empty; more than one is an error.
        /// </summary>
        public TEntity GetSingleEntity() {
            if (_singleEntityCache == null) {
                if (_entities.Count == 1) {
                    foreach (var entity in _entities) {
                        _singleEntityCache = entity;
                    }
                } else if (_entities.Count > 1) {
                    throw new EntitasException("Cannot get the single entity from " + this + "!", "The group holds " + _entities.Count + " entities.");
                }
            }
            return _singleEntityCache;
        }

        public IEnumerator<TEntity> GetEnumerator() {
            return _entities.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public override string ToString() {
            return "Group(" + _matcher + ")";
        }
    }
}
