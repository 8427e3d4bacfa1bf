/*
 * A ScriptableObject asset holding AppsFlyer key entries, one per bundle identifier;
 * AppsFlyerEvent loads it from Resources and picks the entry that matches the running app.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorbeRo.Managers
{
    [CreateAssetMenu]
    public class KeyAppsFlyer : ScriptableObject
    {
        public List<KeyItem> appsFlyer;
    }
    
    [Serializable]
    public class KeyItem
    {
        public string buldleId;
        public string appId;
        public string appleId;

        public override string ToString()
        {
            return $"buldleId: {buldleId} appId: {appId} appleId {appleId}";
        }
    }
}
