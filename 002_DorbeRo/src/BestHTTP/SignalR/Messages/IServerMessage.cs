/*
 * IHubMessage exposes a ulong InvocationId; IServerMessage reports its MessageTypes and parses raw
 * data.
 */
namespace BestHTTP.SignalR.Messages
{
    public interface IHubMessage
    {
        ulong InvocationId { get; }
    }

    public interface IServerMessage
    {
        MessageTypes Type { get; }
        void Parse(object data);
    }
}
