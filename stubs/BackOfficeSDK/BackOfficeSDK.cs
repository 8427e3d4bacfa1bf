// Stand-in for the BackOffice analytics SDK's parameter classes (CustomParams, LevelAttemptInfo, ProductMovementInfo): they hold what the game puts in; the SDK's BackOffice class hands them on.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BackOfficeSDK
{
    /// <summary>A custom event's parameters, kept in one map a value type.</summary>
    public class CustomParams
    {
        private readonly Dictionary<string, double> _doubles = new Dictionary<string, double>();
        private readonly Dictionary<string, long> _longs = new Dictionary<string, long>();
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

        public int Size => _doubles.Count + _longs.Count + _strings.Count;

        public void PutInt(string key, int value) => _longs[key] = value;
        public void PutLong(string key, long value) => _longs[key] = value;
        public void PutDouble(string key, double value) => _doubles[key] = value;
        public void PutString(string key, string value) => _strings[key] = value;

        public void PutIntDict(Dictionary<string, int> values)
        {
            foreach (var pair in values) PutInt(pair.Key, pair.Value);
        }

        public void PutStringDict(Dictionary<string, string> values)
        {
            foreach (var pair in values) PutString(pair.Key, pair.Value);
        }

        public Dictionary<string, double> DoubleMap() => _doubles;
        public Dictionary<string, long> LongMap() => _longs;
        public Dictionary<string, string> StringMap() => _strings;

        public override string ToString() =>
            string.Join(", ", _strings.Select(p => p.Key + "=" + p.Value)
                .Concat(_longs.Select(p => p.Key + "=" + p.Value))
                .Concat(_doubles.Select(p => p.Key + "=" + p.Value)));
    }

    /// <summary>One attempt at a level, sent as the EventsLevelAttempts event.</summary>
    public class LevelAttemptInfo
    {
        public int BundleVersion;
        public string ABGroup;
        public bool IsTutorial;
        public int TypeId;
        public int LevelNumber;
        public int Goal1, Goal2, Goal3, Goal4;
        public int TilesRec1, TilesRec2, TilesRec3, TilesRec4;
        public int StepsLim;
        public bool Completed;
        public int AddSteps;
        public int BoostsOnLvl;
        public int BoostsBeforeLvl;
        public int UnusedSteps;
        public int GoldValue;
        public int CoinsSpent;
        public bool NewDepositor;
        public float Gross;
        public int Crown;
        public bool IsDepositorClient;
        public int LevelVer;
        public DateTime LevelVerDate;

        public CustomParams toCustomParams()
        {
            var p = new CustomParams();
            foreach (var field in GetType().GetFields())
            {
                object value = field.GetValue(this);
                if (value is int i) p.PutInt(field.Name, i);
                else if (value is bool b) p.PutInt(field.Name, b ? 1 : 0);
                else if (value is float f) p.PutDouble(field.Name, f);
                else if (value is DateTime d) p.PutString(field.Name, d.ToString("yyyy-MM-dd"));
                else p.PutString(field.Name, value?.ToString());
            }
            return p;
        }
    }

    /// <summary>A movement of goods, sent as the EventsProductMovement event.</summary>
    public class ProductMovementInfo
    {
        public CustomParams toCustomParams() => new CustomParams();
    }
}
