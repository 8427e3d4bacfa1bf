/*
 * Asset holding AppsFlyer key entries, each with a bundle id, an app id and an Apple id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TelreVex.Analytics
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
    }
}
