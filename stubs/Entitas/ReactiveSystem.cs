// Stand-in for Entitas (ECS library): each Execute hands the entities collected since the last one, filtered, to Execute(List).
using System.Collections.Generic;

namespace Entitas {

    public abstract class ReactiveSystem<TEntity> : IReactiveSystem where TEntity : class, IEntity {

        readonly ICollector<TEntity> _collector;
        readonly List<TEntity> _buffer = new List<TEntity>();

        protected ReactiveSystem(IContext<TEntity> context) {
            _collector = GetTrigger(context);
        }

        protected abstract ICollector<TEntity> GetTrigger(IContext<TEntity> context);

        protected abstract bool Filter(TEntity entity);

        protected abstract void Execute(List<TEntity> entities);

        /// <summary>
        /// The collector is cleared before Execute(List), so changes made there are collected for the next run.
        /// </summary>
        public void Execute() {
            if (_collector.count == 0) {
                return;
            }
            foreach (var entity in _collector.collectedEntities) {
                if (Filter(entity)) {
                    entity.Retain(this);
                    _buffer.Add(entity);
                }
            }
            _collector.ClearCollectedEntities();

            if (_buffer.Count != 0) {
                try {
                    Execute(_buffer);
                } finally {
                    foreach (var entity in _buffer) {
                        entity.Release(this);
                    }
                    _buffer.Clear();
                }
            }
        }

        public void Deactivate() {
            _collector.Deactivate();
        }

        public override string ToString() {
            return GetType().Name;
        }
    }
}
