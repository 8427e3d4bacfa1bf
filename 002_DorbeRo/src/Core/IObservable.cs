/*
 * An observable flags changes and keeps a list of observers. Each observer is notified through
 * OnObjectChanged with an Observable.
 */
namespace Core
{
    public interface IObservable
    {
        void SetChanged();
        void AddObserver(IObserver observer);
        void RemoveObserver(IObserver observer);
    }

    public interface IObserver
    {
        void OnObjectChanged(Observable observable);
    }

    /// <summary>
    /// Has the same member as IObserver, so one method in a class can satisfy both interfaces.
    /// </summary>
    public interface Observer
    {
        void OnObjectChanged(Observable observable);
    }

    public interface IBehaviourWithModel<T> where T : IObservable
    {
        T Model { set; }
    }
}
