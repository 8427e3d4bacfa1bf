// Stand-in for the BackOffice analytics SDK's CustomParams: an event's typed parameter maps. Nothing is sent.
using System.Collections.Generic;

namespace BackOfficeSDK
{
    public class CustomParams
    {
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();
        private readonly Dictionary<string, double> _doubles = new Dictionary<string, double>();
        private readonly Dictionary<string, long> _longs = new Dictionary<string, long>();

        public int Size => _strings.Count + _doubles.Count + _longs.Count;

        public void PutString(string key, string value) => _strings[key] = value;
        public void PutInt(string key, int value) => _longs[key] = value;
        public void PutLong(string key, long value) => _longs[key] = value;
        public void PutDouble(string key, double value) => _doubles[key] = value;

        public void PutIntDict(Dictionary<string, int> values)
        {
            foreach (var pair in values) PutInt(pair.Key, pair.Value);
        }

        public void PutStringDict(Dictionary<string, string> values)
        {
            foreach (var pair in values) PutString(pair.Key, pair.Value);
        }

        public Dictionary<string, string> StringMap() => _strings;
        public Dictionary<string, double> DoubleMap() => _doubles;
        public Dictionary<string, long> LongMap() => _longs;
    }
}
