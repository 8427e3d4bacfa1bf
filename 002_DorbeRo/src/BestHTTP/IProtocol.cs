/*
 * A protocol reports IsClosed and handles pending events through HandleEvents.
 */
namespace BestHTTP
{
    public interface IProtocol
    {
        bool IsClosed { get; }
        void HandleEvents();
    }
}
