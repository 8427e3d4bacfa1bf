using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using DorbeRo.Constants;

namespace DorbeRo.Managers
{
    /// <summary>
    /// Keeps every savable manager's DTO in one file under the persistent data path, keyed by the
    /// manager's type.
    /// </summary>
    public class SaveManager : ISaveManager
    {
        /// <summary>
        /// Type names are written, so each DTO stored as object comes back as its own class; the
        /// casts in the ApplySaveDTO methods depend on this.
        /// </summary>
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Objects
        };

        public event Action<IEarlyInitializeManager> OnEarlyInitEvent = delegate { };

        public void EarlyInit()
        {
            Directory.CreateDirectory(CommonConstants.ModelsStoreFolder);
            OnEarlyInitEvent(this);
        }

        public void Save(List<ISavableManager> models)
        {
            var saves = new Dictionary<string, object>();
            foreach (var model in models)
            {
                // Keyed by the runtime type's full name, so two managers of the same type
                // overwrite each other, and a renamed type no longer finds its save.
                saves[model.GetType().FullName] = model.GetSaveDTO();
            }

            Directory.CreateDirectory(CommonConstants.ModelsStoreFolder);
            // The full text is written to a temporary file first, so a failed write does not leave
            // the store half written.
            var temp = CommonConstants.ModelsStorePath + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(saves, Settings));
            File.Copy(temp, CommonConstants.ModelsStorePath, true);
            File.Delete(temp);
        }

        public Dictionary<Type, object> Load()
        {
            var result = new Dictionary<Type, object>();
            if (!File.Exists(CommonConstants.ModelsStorePath))
            {
                return result;
            }

            var saves = JsonConvert.DeserializeObject<Dictionary<string, object>>(
                File.ReadAllText(CommonConstants.ModelsStorePath), Settings);
            foreach (var save in saves)
            {
                // Only types from this assembly resolve; entries for any other key are dropped.
                var type = typeof(SaveManager).Assembly.GetType(save.Key);
                if (type != null)
                {
                    result[type] = save.Value;
                }
            }

            return result;
        }
    }
}
