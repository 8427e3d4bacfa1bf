/*
 * Json.NET data model for star chests. pictureId, rewards and starsNeed are written under short
 * keys, and isOn defaults to true.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using DorbeRo.Match2;

public class StarChest
{
    public int id;
    [JsonProperty("pId")]public string pictureId;
    [JsonProperty("r")]public List<RewardItem> rewards;
}

public class StarChestsJson
{
    [JsonProperty("s")]public int starsNeed;
    public List<StarChest> starChests;
    public bool isOn = true;
}
