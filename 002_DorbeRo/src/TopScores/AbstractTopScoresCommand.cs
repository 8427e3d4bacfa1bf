/*
 * Base for TopScores commands: subclasses implement Execute and use the shared model and
 * repository, which are resolved again on every property access.
 */
namespace TopScores
{
    public abstract class AbstractTopScoresCommand
    {
        public abstract void Execute(object args = null);

        protected ITopScoresModel Model => DependencyInjector.Resolve<ITopScoresModel>();

        protected ITopScoresRepository Repository => DependencyInjector.Resolve<ITopScoresRepository>();
    }
}
