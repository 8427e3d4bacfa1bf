/*
 * Receives heartbeat calls, each carrying a TimeSpan passed as dif.
 */
using System;

namespace BestHTTP.Extensions
{
    public interface IHeartbeat
    {
        void OnHeartbeatUpdate(TimeSpan dif);
    }
}
