/*
 * Holds app-wide data, a bundle version, as a lazily created singleton that is read from stored
 * JSON on first access and written back by Save.
 */
using System.IO;
using serverEditor.model.VO;
using TelreVex.Wonderland;

namespace serverEditor.model
{
    public class AppData
    {
        private static AppData _instance;
        public int BundleVersion;

        public static AppData Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Missing or empty stored data gives a default instance with BundleVersion 0.
                    string raw = LocalDataManager.LoadData("AppData", false);
                    if (!string.IsNullOrEmpty(raw))
                    {
                        _instance = LocalDataManager.Deserialize<AppData>(raw);
                    }
                    else
                    {
                        _instance = new AppData();
                    }
                }
                return _instance;
            }
        }

        public void Save()
        {
            // Writes the shared instance, not necessarily this object, to a file named AppData
            // under ConstPath.JSON_STREAMING_ASSETS.
            string json = LocalDataManager.Serialize(_instance);
            LocalDataManager.SaveData(Path.Combine(ConstPath.JSON_STREAMING_ASSETS, "AppData"), json, false);
        }
    }
}
