namespace MVC.Mediator
{
    /// <summary>
    /// Joins logic to a view: Mediate gets the view, UnMediate lets it go.
    /// </summary>
    public interface IMediator
    {
        void Mediate(object value);
        void UnMediate();
    }

    public interface IMediator<T> : IMediator
    {
        T Target { get; set; }
    }
}
