/*
 * Holds ScriptableObject settings: Map registers a settings type against an asset path, and
 * GetSettings returns the settings for a type.
 */
using UnityEngine;

namespace DorbeRo.Managers
{
    public interface IAnimationSettingsManager
    {
        void Load();
        void UnLoad();
        void Map<TSettings>(string path) where TSettings : ScriptableObject;
        TSettings GetSettings<TSettings>() where TSettings : ScriptableObject;
    }
}
