using System.IO;
using Newtonsoft.Json;

/// <summary>
/// JSON for the designer tools: they save the game's data files by name into the shipped data
/// folder (StreamingAssets), where LocalDataManager.LoadData finds them when the player has no own
/// copy.
/// </summary>
public static class DataConvert
{
    public static string Serialize<T>(T data)
    {
        return JsonConvert.SerializeObject(data);
    }

    public static T Deserialize<T>(string data)
    {
        return JsonConvert.DeserializeObject<T>(data);
    }

    /// <summary>
    /// indented writes the JSON one value a line, for files people read and compare.
    /// </summary>
    public static void SaveData(string name, string data, bool indented)
    {
        Directory.CreateDirectory(ConstPath.JSON_STREAMING_ASSETS);
        if (indented)
        {
            data = Newtonsoft.Json.Linq.JToken.Parse(data).ToString(Formatting.Indented);
        }
        File.WriteAllText(Path.Combine(ConstPath.JSON_STREAMING_ASSETS, name + ".json"), data);
    }
}
