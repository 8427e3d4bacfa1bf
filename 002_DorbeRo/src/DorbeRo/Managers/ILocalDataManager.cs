/*
 * File storage contract: object serialization, loading text or bytes and saving text with optional
 * encryption, deleting files including CDN-loaded ones, deleting or renaming progress, and a
 * save-error signal.
 */
using System;
using System.IO;

using DorbeRo.VO;

namespace DorbeRo.Managers
{
    public interface ILocalDataManager :IEarlyInitializeManager
    {
        OneListener<string> OnFileSaveErrorSignal { get; set; }
        string Serialize<T>(T jsonObject);
        T Deserialize<T>(string data);
        T Deserialize<T>(byte[] data);
        /// <summary>
        /// The fullpath flag marks nameFile as a full path rather than a bare name.
        /// </summary>
        string LoadData(string nameFile, bool fullpath = false, bool useEncryption = false);
        byte[] LoadBinaryData(string nameFile, bool fullpath = false);
        void SaveData(string path, string data, bool useEncryption = false);                
        void DeleteFile(string path);
        void DeleteAllFilesLoadedFromCDN();
        void AddText(FileStream fs, String value);
        void DeleteProgress();
        void RenameProgress();
        ConfigJson Config { get; }
    }
}
