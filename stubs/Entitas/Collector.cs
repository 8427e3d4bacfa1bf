// Stand-in for Entitas (ECS library): collects, and retains, the entities its groups add or remove.
using System.Collections.Generic;

namespace Entitas {

    public class Collector<TEntity> : ICollector<TEntity> where TEntity : class, IEntity {

        readonly HashSet<TEntity> _collectedEntities = new HashSet<TEntity>();
        readonly IGroup<TEntity>[] _groups;
        readonly GroupEvent[] _groupEvents;
        readonly GroupChanged<TEntity> _addEntityCache;

        public Collector(IGroup<TEntity>[] groups, GroupEvent[] groupEvents) {
            _groups = groups;
            _groupEvents = groupEvents;
            _addEntityCache = AddEntity;
            Activate();
        }

        public HashSet<TEntity> collectedEntities { get { return _collectedEntities; } }
        public int count { get { return _collectedEntities.Count; } }

        /// <summary>
        /// Activate is private here, so a deactivated collector can never be switched back on; in
        /// Entitas it is public.
        /// </summary>
        void Activate() {
            for (int i = 0; i < _groups.Length; i++) {
                var group = _groups[i];
                var groupEvent = _groupEvents[i];
                group.OnEntityAdded -= _addEntityCache;
                group.OnEntityRemoved -= _addEntityCache;
                if (groupEvent == GroupEvent.Added || groupEvent == GroupEvent.AddedOrRemoved) {
                    group.OnEntityAdded += _addEntityCache;
                }
                if (groupEvent == GroupEvent.Removed || groupEvent == GroupEvent.AddedOrRemoved) {
                    group.OnEntityRemoved += _addEntityCache;
                }
            }
        }

        /// <summary>
        /// Stops listening and lets go of everything collected so far.
        /// </summary>
        public void Deactivate() {
            foreach (var group in _groups) {
                group.OnEntityAdded -= _addEntityCache;
                group.OnEntityRemoved -= _addEntityCache;
            }
            ClearCollectedEntities();
        }

        public void ClearCollectedEntities() {
            foreach (var entity in _collectedEntities) {
                entity.Release(this);
            }
            _collectedEntities.Clear();
        }

        void AddEntity(IGroup<TEntity> group, TEntity entity, int index, IComponent component) {
            if (_collectedEntities.Add(entity)) {
                entity.Retain(this);
            }
        }
    }
}
