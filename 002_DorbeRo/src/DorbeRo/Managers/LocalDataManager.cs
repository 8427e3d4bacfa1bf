/*
 * Reads and writes the game's local data files. Text loads resolve a name under the JSON folder
 * and fall back to the streaming-assets copy when no local file exists, with optional decryption.
 * Binary loads resolve files the same way and are decoded by inverting every byte before binary
 * deserialization. EarlyInit loads the binary Config this way, so Config stays null until
 * EarlyInit has run. Saves replace the whole file with optional encryption and report write
 * failures through OnFileSaveErrorSignal. Other methods delete downloaded JSON or the player
 * progress file.
 */
using Base.Managers;
using Injection;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using DorbeRo.Constants;
using DorbeRo.Managers;
using DorbeRo.VO;

namespace DorbeRo.Managers
{
    public class LocalDataManager : IEarlyInitializeManager, ILocalDataManager
    {
        public OneListener<string> OnFileSaveErrorSignal { get; set; }
        /// <summary>
        /// This starts with an empty handler, so EarlyInit can raise it without a null check.
        /// </summary>
        public event Action<IEarlyInitializeManager> OnEarlyInitEvent = (a) => {};
        
        [Inject] private ICryptoManager _cryptoManager;

        [Inject] private IPlayerPrefsManager _playerPrefsManager;
        
        private ConfigJson _configJson;
        public ConfigJson Config
        {
            get { return _configJson; }
        }

        private static Action<IEarlyInitializeManager> dam;

        public bool IsBackgroundEarlyInit {
            get { return true; }
        }



        public LocalDataManager()
        {
            OnFileSaveErrorSignal = new OneListener<string>();
        }

        public string Serialize<T>(T jsonObject)
        {
            return JsonConvert.SerializeObject(jsonObject);
        }

        public T Deserialize<T>(string data)
        {
            return JsonConvert.DeserializeObject<T>(data);
        }
        
        public T Deserialize<T>(byte[] bytes)
        {
            // Every byte is inverted in place, so the caller's array is altered, and inverting it
            // again restores it. For example, 0x0F becomes 0xF0.
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte) ~bytes[i];
            }
            
            var ms = new MemoryStream(bytes);
            var bf = new BinaryFormatter();
            return (T)bf.Deserialize(ms);
        }
        
        public string LoadData(string nameFile, bool fullpath = false, bool useEncryption = false)
        {
            // The JSON extension is appended unless the name already contains it anywhere.
            if (!nameFile.Contains(CommonConstants.ModelsJsonFormat))
            {
                nameFile += CommonConstants.ModelsJsonFormat;
            }

            // With fullpath, the name is used as given and no fallback is tried; otherwise the
            // name is relative to the JSON folder.
            var path = fullpath  ? nameFile : Path.Combine(LocalPathConstants.JSON, nameFile);

            string result = String.Empty;
            // The local file takes priority. When it is absent, the streaming-assets copy is
            // fetched through WWW, and this thread waits for it synchronously.
            if (!fullpath && !File.Exists(path))
            {
                WWW www = new WWW(Path.Combine(LocalPathConstants.JSON_STREAMING_ASSETS, nameFile));
                while (!www.isDone)
                {
                }
                result = www.text;
            }

            // This check runs again after the fallback. If the file still does not exist, the WWW
            // text stays as the result, and with fullpath and no file the result remains
            // String.Empty.
            if (File.Exists(path))
            {
                result =  File.ReadAllText(path);
            }

            // Decryption applies to whichever source supplied the text.
            if (useEncryption)
            {
                result = _cryptoManager.Decrypt(result);
            }

            return result;
        }    
        
        public byte[] LoadBinaryData(string nameFile, bool fullpath = false)
        {
            if (!nameFile.Contains(CommonConstants.ModelsBinaryFormat))
            {
                nameFile += CommonConstants.ModelsBinaryFormat;
            }

            var path = fullpath ? nameFile : Path.Combine(LocalPathConstants.JSON, nameFile);

            // The result stays null when fullpath is set and the file does not exist.
            byte[] result = null; 
            if (!fullpath && !File.Exists(path))
            {
                WWW www = new WWW(Path.Combine(LocalPathConstants.JSON_STREAMING_ASSETS, nameFile));
                while (!www.isDone)
                {
                }
                result = www.bytes;
            }

            if (File.Exists(path))
            {
                result =  File.ReadAllBytes(path);
            }

            return result;
        }
        

        public void SaveData(string path, string data, bool useEncryption = false)
        {
            // Null or empty data is skipped, leaving any existing file unchanged.
            if (string.IsNullOrEmpty(data))
            {
                return;
            }

            // path is treated as a full path here, not as one relative to the JSON folder.
            if (!path.Contains(".json"))
            {
                path += ".json";
            }
            
            // The old file is removed before the new one is written, so the new file replaces it
            // completely rather than appending.
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            if (useEncryption)
            {
                data = _cryptoManager.Encrypt(data);
            }

            using (var fs = File.Create(path))
            {
                try
                {
                    AddText(fs, data);
                }
                catch (Exception e )
                {
                    fs.Close();
                    string warningText = "Disk full";

                    if (OnFileSaveErrorSignal != null)
                    {	
                        OnFileSaveErrorSignal.Invoke(warningText);
                    }
                }
                
            }
        }

        public void DeleteFile(string path)
        {
            if (!path.Contains(CommonConstants.ModelsJsonFormat))
            {
                path += CommonConstants.ModelsJsonFormat;
            }
            
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Deletes every JSON file in the application folder except those whose names contain one
        /// of the four listed markers. It then sets a player-prefs flag recording that this data
        /// was reset.
        /// </summary>
        public void DeleteAllFilesLoadedFromCDN()
        {
            DirectoryInfo directory = new DirectoryInfo(LocalPathConstants.APPLICATION);
            
            foreach (FileInfo file in directory.GetFiles("*" + CommonConstants.ModelsJsonFormat))
            {
                if (!file.Name.Contains("PlayerProgress") && !file.Name.Contains("ManifestCDN") &&
                    !file.Name.Contains("Offline") && !file.Name.Contains("StoreInfo"))
                {
                    file.Delete();
                }
            }

            _playerPrefsManager.IsResetCDNData = true;
        }

        public void AddText(FileStream fs, string value)
        {
            // UTF8Encoding(true) affects only the preamble; GetBytes emits no byte-order mark, so
            // the file holds the raw UTF-8 bytes.
            Byte[] info = new System.Text.UTF8Encoding(true).GetBytes(value);
            fs.Write(info, 0, info.Length);
        }

        public void DeleteProgress()
        {
            string path = Path.Combine(LocalPathConstants.APPLICATION, "PlayerProgress");
            
            if (!path.Contains(CommonConstants.ModelsJsonFormat))
            {
                path += CommonConstants.ModelsJsonFormat;
            }
            
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Moves the progress file to a copy with "Legacy" appended unless such a copy already
        /// exists. DeleteProgress then removes the original, so an existing legacy copy is never
        /// overwritten.
        /// </summary>
        public void RenameProgress()
        {
            string path = Path.Combine(LocalPathConstants.APPLICATION, "PlayerProgress");
            
            if (!path.Contains(CommonConstants.ModelsJsonFormat))
            {
                path += CommonConstants.ModelsJsonFormat;
            }
            
            if (File.Exists(path) && !File.Exists(path+"Legacy"))
            {
                File.Move(path, path + "Legacy");            }
            
            DeleteProgress();
        }

        public void Deinit()
        {
        }

        /// <summary>
        /// This must run before anything reads Config. It loads the binary Config file, decodes it,
        /// and then signals completion.
        /// </summary>
        public void EarlyInit()
        {
            byte[] data = LoadBinaryData("Config");
            _configJson = Deserialize<ConfigJson>(data);
            OnEarlyInitEvent(this);
        }
    }
}
