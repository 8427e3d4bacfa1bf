/*
 * Mirrors each parameter given to a DevToDev CustomEventParams into one of four typed
 * dictionaries, so the values sent can later be read back as text. Each AddParam overload hands
 * the pair to the SDK object first and then records it locally. The Map methods format one
 * dictionary each into "key = value" lines.
 */
using System.Collections.Generic;
using System.Text;
using DevToDev;

public class DevToDevCustomParams
{
    private readonly CustomEventParams _params;

    private readonly Dictionary<string, int> _intParams = new Dictionary<string, int>();
    private readonly Dictionary<string, long> _longParams = new Dictionary<string, long>();
    private readonly Dictionary<string, double> _doubleParams = new Dictionary<string, double>();
    private readonly Dictionary<string, string> _stringParams = new Dictionary<string, string>();

    public DevToDevCustomParams(CustomEventParams customEventParams)
    {
        _params = customEventParams;
    }

    public CustomEventParams Params => _params;

    public void AddParam(string key, int value)
    {
        _params.AddParam(key, value);
        // Dictionary.Add throws on a key already present in this map, and by then _params has
        // already received the value. The same key can still appear in two different typed maps.
        _intParams.Add(key, value);
    }

    public void AddParam(string key, long value)
    {
        _params.AddParam(key, value);
        _longParams.Add(key, value);
    }

    public void AddParam(string key, double value)
    {
        _params.AddParam(key, value);
        _doubleParams.Add(key, value);
    }

    public void AddParam(string key, string value)
    {
        _params.AddParam(key, value);
        _stringParams.Add(key, value);
    }

    /// <summary>
    /// Writes one "key = value" line per entry, each ending in "\n", in the dictionary's
    /// enumeration order. For example, {"a"=1, "b"=2} gives "a = 1\na = 2\n" with b on the second
    /// line, and an empty map gives an empty string.
    /// </summary>
    private string MapToString<T>(Dictionary<string, T> map)
    {
        var builder = new StringBuilder();
        foreach (var pair in map)
        {
            builder.Append(string.Format("{0} = {1}\n", pair.Key, pair.Value));
        }
        return builder.ToString();
    }

    public string IntMap()
    {
        return MapToString(_intParams);
    }

    public string LongMap()
    {
        return MapToString(_longParams);
    }

    public string DoubleMap()
    {
        return MapToString(_doubleParams);
    }

    public string StringMap()
    {
        return MapToString(_stringParams);
    }
}
