/*
 * Byte flags that choose which statistics to query; All is 0xFF, so every bit is set.
 */
using System;

namespace BestHTTP.Statistics
{
    [Flags]
    public enum StatisticsQueryFlags : byte
    {
        Connections = 0x01,
        Cache = 0x02,
        Cookies = 0x04,
        All = 0xFF
    }
}
