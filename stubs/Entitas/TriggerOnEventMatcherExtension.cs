// Stand-in for Entitas (ECS library): builds triggers from a matcher, e.g. GameMatcher.Destroy.Added().
namespace Entitas {

    public static class TriggerOnEventMatcherExtension {

        public static TriggerOnEvent<TEntity> Added<TEntity>(this IMatcher<TEntity> matcher) where TEntity : class, IEntity {
            return new TriggerOnEvent<TEntity>(matcher, GroupEvent.Added);
        }

        public static TriggerOnEvent<TEntity> Removed<TEntity>(this IMatcher<TEntity> matcher) where TEntity : class, IEntity {
            return new TriggerOnEvent<TEntity>(matcher, GroupEvent.Removed);
        }

        /// <summary>
        /// Older name of Added().
        /// </summary>
        public static TriggerOnEvent<TEntity> OnEntityAdded<TEntity>(this IMatcher<TEntity> matcher) where TEntity : class, IEntity {
            return Added(matcher);
        }
    }
}
