// Stand-in for Entitas (ECS library): a matcher paired with the group event a collector reacts to.
namespace Entitas {

    public struct TriggerOnEvent<TEntity> where TEntity : class, IEntity {

        public readonly IMatcher<TEntity> matcher;
        public readonly GroupEvent groupEvent;

        public TriggerOnEvent(IMatcher<TEntity> matcher, GroupEvent groupEvent) {
            this.matcher = matcher;
            this.groupEvent = groupEvent;
        }
    }
}
