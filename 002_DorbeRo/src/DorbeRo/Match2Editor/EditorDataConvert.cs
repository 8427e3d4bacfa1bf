using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace DorbeRo.Match2Editor
{
    /// <summary>
    /// Reads and writes the level editor's files (episode list, level configs by name, timed
    /// episodes) as JSON in the editor's folder under the data path.
    /// </summary>
    public static class EditorDataConvert
    {
        public static string EditorDataPath
        {
            get { return Path.Combine(Application.persistentDataPath, "LevelEditor"); }
        }

        public static string Serialize(object data)
        {
            return JsonConvert.SerializeObject(data);
        }

        public static T Deserialize<T>(string data)
        {
            return JsonConvert.DeserializeObject<T>(data);
        }

        /// <summary>
        /// Empty when the file is not there.
        /// </summary>
        public static string LoadData(string name)
        {
            string path = GetPath(name);
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        /// <summary>
        /// indented writes the JSON one value a line, for files people read and compare.
        /// </summary>
        public static void SaveData(string name, string data, bool indented)
        {
            string path = GetPath(name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            if (indented)
            {
                data = Newtonsoft.Json.Linq.JToken.Parse(data).ToString(Formatting.Indented);
            }
            File.WriteAllText(path, data);
        }

        private static string GetPath(string name)
        {
            return Path.Combine(EditorDataPath, name + ".json");
        }
    }
}
