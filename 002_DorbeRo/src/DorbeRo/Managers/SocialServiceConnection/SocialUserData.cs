/*
 * User name and id are bound to the JSON name and id fields; photo is kept out of serialization.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace DorbeRo.Managers.SocialServiceConnection
{
    public class SocialUserData
    {
        [JsonProperty("name")] public string userName;

        [JsonProperty("id")] public Int64 ID;

        [NonSerialized] public Sprite photo;
    }
}
