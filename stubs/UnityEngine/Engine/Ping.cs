// Stand-in for UnityEngine.Ping (Unity engine): a real ICMP echo through .NET; time is the round trip in ms, -1 while none came back.
namespace UnityEngine
{
    public sealed class Ping
    {
        private volatile bool _done;
        private volatile int _time = -1;

        public Ping(string address)
        {
            ip = address;
            var sender = new System.Net.NetworkInformation.Ping();
            sender.SendPingAsync(address, 5000).ContinueWith(t =>
            {
                if (t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion && t.Result.Status == System.Net.NetworkInformation.IPStatus.Success)
                    _time = (int)t.Result.RoundtripTime;
                _done = true;
                sender.Dispose();
            });
        }

        public string ip { get; }
        public bool isDone => _done;
        public int time => _time;
        public void DestroyPing() { }
    }
}
