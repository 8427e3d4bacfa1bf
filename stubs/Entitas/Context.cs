// Stand-in for Entitas (ECS library): creates, reuses and destroys entities and keeps their groups up to date.
using System;
using System.Collections.Generic;

namespace Entitas {

    public class Context<TEntity> : IContext<TEntity> where TEntity : Entity, new() {

        readonly int _totalComponents;
        readonly int _startCreationIndex;
        readonly ContextInfo _contextInfo;
        readonly Func<IEntity, IAERC> _aercFactory;
        readonly Stack<IComponent>[] _componentPools;

        readonly HashSet<TEntity> _entities = new HashSet<TEntity>();
        readonly Stack<TEntity> _reusableEntities = new Stack<TEntity>();
        readonly Dictionary<IMatcher<TEntity>, IGroup<TEntity>> _groups = new Dictionary<IMatcher<TEntity>, IGroup<TEntity>>();
        readonly List<IGroup<TEntity>>[] _groupsForIndex;
        readonly Dictionary<string, IEntityIndex> _entityIndices = new Dictionary<string, IEntityIndex>();

        int _creationIndex;
        TEntity[] _entitiesCache;

        public Context(int totalComponents, int startCreationIndex, ContextInfo contextInfo, Func<IEntity, IAERC> aercFactory) {
            _totalComponents = totalComponents;
            _startCreationIndex = startCreationIndex;
            _creationIndex = startCreationIndex;
            _contextInfo = contextInfo;
            _aercFactory = aercFactory;
            _componentPools = new Stack<IComponent>[totalComponents];
            _groupsForIndex = new List<IGroup<TEntity>>[totalComponents];
        }

        public int totalComponents { get { return _totalComponents; } }
        public Stack<IComponent>[] componentPools { get { return _componentPools; } }
        public ContextInfo contextInfo { get { return _contextInfo; } }

        /// <summary>
        /// No OnEntityCreated event is raised here, unlike Entitas, which raises it for every new
        /// entity.
        /// </summary>
        public TEntity CreateEntity() {
            TEntity entity;
            if (_reusableEntities.Count > 0) {
                entity = _reusableEntities.Pop();
                entity.Reactivate(_creationIndex++);
            } else {
                entity = new TEntity();
                entity.Initialize(_creationIndex++, _totalComponents, _componentPools, _contextInfo, _aercFactory(entity));
            }

            _entities.Add(entity);
            entity.Retain(this);
            _entitiesCache = null;

            entity.OnComponentAdded += UpdateGroupsComponentAddedOrRemoved;
            entity.OnComponentRemoved += UpdateGroupsComponentAddedOrRemoved;
            entity.OnComponentReplaced += UpdateGroupsComponentReplaced;
            entity.OnEntityReleased += OnEntityReleased;
            entity.OnDestroyEntity += OnDestroyEntity;
            return entity;
        }

        public TEntity[] GetEntities() {
            if (_entitiesCache == null) {
                _entitiesCache = new TEntity[_entities.Count];
                _entities.CopyTo(_entitiesCache);
            }
            return _entitiesCache;
        }

        /// <summary>
        /// An entity that some owner still retains becomes reusable only once that owner releases it.
        /// </summary>
        public void DestroyAllEntities() {
            foreach (var entity in GetEntities()) {
                entity.Destroy();
            }
            // Entitas throws at this point if a destroyed entity is still retained by another
            // owner; this stub goes on without that check.
            _entities.Clear();
            _entitiesCache = null;
        }

        public void Reset() {
            DestroyAllEntities();
            _creationIndex = _startCreationIndex;
        }

        public void ClearComponentPools() {
            foreach (var pool in _componentPools) {
                if (pool != null) {
                    pool.Clear();
                }
            }
        }

        public IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher) {
            IGroup<TEntity> group;
            if (!_groups.TryGetValue(matcher, out group)) {
                var newGroup = new Group<TEntity>(matcher);
                foreach (var entity in GetEntities()) {
                    newGroup.HandleEntitySilently(entity);
                }
                _groups.Add(matcher, newGroup);

                foreach (var index in matcher.indices) {
                    if (_groupsForIndex[index] == null) {
                        _groupsForIndex[index] = new List<IGroup<TEntity>>();
                    }
                    _groupsForIndex[index].Add(newGroup);
                }
                group = newGroup;
            }
            return group;
        }

        public void AddEntityIndex(IEntityIndex entityIndex) {
            if (_entityIndices.ContainsKey(entityIndex.name)) {
                throw new EntitasException("Cannot add entity index '" + entityIndex.name + "' to " + this + "!", "An index with this name already exists.");
            }
            _entityIndices.Add(entityIndex.name, entityIndex);
        }

        public IEntityIndex GetEntityIndex(string name) {
            IEntityIndex entityIndex;
            if (!_entityIndices.TryGetValue(name, out entityIndex)) {
                throw new EntitasException("Cannot get entity index '" + name + "' from " + this + "!", "No index with this name was added.");
            }
            return entityIndex;
        }

        void UpdateGroupsComponentAddedOrRemoved(IEntity entity, int index, IComponent component) {
            var groups = _groupsForIndex[index];
            if (groups != null) {
                var tEntity = (TEntity)entity;
                // By index: a listener may create a group for this component while we go.
                for (int i = 0; i < groups.Count; i++) {
                    ((Group<TEntity>)groups[i]).HandleEntity(tEntity, index, component);
                }
            }
        }

        void UpdateGroupsComponentReplaced(IEntity entity, int index, IComponent previousComponent, IComponent newComponent) {
            var groups = _groupsForIndex[index];
            if (groups != null) {
                var tEntity = (TEntity)entity;
                for (int i = 0; i < groups.Count; i++) {
                    ((Group<TEntity>)groups[i]).UpdateEntity(tEntity, index, previousComponent, newComponent);
                }
            }
        }

        void OnDestroyEntity(IEntity entity) {
            var tEntity = (TEntity)entity;
            _entities.Remove(tEntity);
            _entitiesCache = null;
            tEntity.InternalDestroy();
            tEntity.Release(this);
        }

        void OnEntityReleased(IEntity entity) {
            if (entity.isEnabled) {
                throw new EntitasException("Cannot release " + entity + "!", "The entity is not destroyed yet.");
            }
            var tEntity = (TEntity)entity;
            tEntity.RemoveAllOnEntityReleasedHandlers();
            _reusableEntities.Push(tEntity);
        }

        public override string ToString() {
            return _contextInfo.name;
        }
    }
}
