/// <summary>
/// Base for reward drop commands; the model property calls the resolver on every access.
/// </summary>
public abstract class AbstractRewardDropCommand
{
    protected IRewardDropModel Model => DependencyInjector.Resolve<IRewardDropModel>();
    public abstract void Execute(object args = null);
}
