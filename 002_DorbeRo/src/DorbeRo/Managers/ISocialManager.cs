/*
 * Savable social state: a string-to-long map, a connected flag, per-social id and connection
 * queries, and connect, disconnect and auto-connect.
 */
using System.Collections.Generic;

namespace DorbeRo.Managers
{
    public interface ISocialManager :
        ISavableManager
    {
        Dictionary<string, long> Social { get; }
        bool IsConnected { get; }

        string GetSocialId (string social);
        bool IsSocialConnected(string social);
        void Connect();
        void Disconnect();
        void AutoConnect();
    }
} // namespace DorbeRo.Managers
