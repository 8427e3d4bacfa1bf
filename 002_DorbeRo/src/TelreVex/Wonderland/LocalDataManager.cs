using System.IO;
using Newtonsoft.Json;

namespace TelreVex.Wonderland
{
    /// <summary>
    /// The older version's data files: JSON by name in the player's data folder, else the shipped
    /// copy in StreamingAssets.
    /// </summary>
    public static class LocalDataManager
    {
        private const string JsonFormat = ".json";

        public static string Serialize<T>(T data)
        {
            return JsonConvert.SerializeObject(data);
        }

        public static T Deserialize<T>(string data)
        {
            return JsonConvert.DeserializeObject<T>(data);
        }

        /// <summary>
        /// Empty when neither the player's nor the shipped file is there.
        /// </summary>
        public static string LoadData(string nameFile, bool fullpath = false)
        {
            if (!nameFile.EndsWith(JsonFormat))
            {
                nameFile += JsonFormat;
            }

            var path = fullpath ? nameFile : Path.Combine(ConstPath.JSON, nameFile);
            if (!fullpath && !File.Exists(path))
            {
                path = Path.Combine(ConstPath.JSON_STREAMING_ASSETS, nameFile);
            }

            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        /// <summary>
        /// useEncryption: its callers in the build write plain files and pass false.
        /// </summary>
        public static void SaveData(string path, string data, bool useEncryption = false)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }

            if (!path.EndsWith(JsonFormat))
            {
                path += JsonFormat;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, data);
        }
    }
}
