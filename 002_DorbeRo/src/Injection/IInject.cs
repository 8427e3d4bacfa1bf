namespace Injection
{
    /// <summary>
    /// Fills the [Inject] members of an object that was built elsewhere.
    /// </summary>
    public interface IInject
    {
        void Inject(object target);
    }
}
