using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;



public class Payment
{
    public float tier;
    public int tLPayment;
    public float mTier;
}

/// <summary>
/// hardLevels and superHardLevels hold level numbers; a list missing from the JSON stays null
/// rather than empty.
/// </summary>
public class JsonEpisode
{
    /// <summary> Имя эпизода </summary>
    public string name;


    /// <summary> Номер эпизода </summary>
    public int num;

    /// <summary> Количество уровней </summary>
    public int countLevel;

    /// <summary> Сложные уровни  </summary>
    public List<int> hardLevels;

    /// <summary> Сверхсложные уровни  </summary>
    public List<int> superHardLevels;
}

public class PictureItem
{
    /// <summary> Ид("номер") картины </summary>
    public string idPicture;
    /// <summary> Цена открытия картины </summary>
    public int price;

    /// <summary> Награда за публикацию картины</summary>
    public List<RewardItem> rewardPublish;
}

/// <summary> Наборы наград за уровень </summary>
public class RewardElement
{
    /// <summary> Валюта игры</summary>
    [JsonProperty("c")]
    public int coin;

    /// <summary> Краски</summary>
    [JsonProperty("pp")]
    public int paintPoints;
}

/// <summary> Награда за прохождение уровня</summary>
public class RewardJS
{
    /// <summary> Номер уровня</summary>
    public int level;

    /// <summary> Набор наград</summary>
    [JsonProperty("r")]
    public RewardElement reward;
}


/// <summary> Награды за прогрессию</summary>
public class JsonProgressionRewards
{
    /// <summary>
    /// The keys in this class must match the progression file: renaming a field is harmless,
    /// changing a key is not.
    /// </summary>
    [JsonProperty("cl")]
    public int countLevel;

    /// <summary> Награды за не зависимые уровни</summary>
    [JsonProperty("lr")]
    public List<RewardJS> levelRewards;

    /// <summary> Награды эпизода</summary>
    [JsonProperty("er")]
    public List<RewardEpisode> episodeRewards;

    /// <summary> Список картин</summary>
    [JsonProperty("pi")] public List<PictureItem> pictureItems;

    /// <summary>
    /// Each entry ties a picture number to the items granted for it.
    /// </summary>
    [JsonProperty("pr")]
    public List<PictureReward> pictureRewards;

}

/// <summary>Награда картины</summary>
public class PictureReward
{
    [JsonProperty("pn")]
    public int pictureNum;

    [JsonProperty("r")]
    public List<RewardItem> rewards;
}

/// <summary> Награда эпизода </summary>
public class RewardEpisode
{
    /// <summary> Номер эпизода </summary>
    [JsonProperty("n")]
    public int num;

    /// <summary> Набор открываемых картин за эпизод</summary>
    [JsonProperty("op")]
    public List<string> openPictures;

}

/// <summary> Структура для хранения настроек препятствие из левелконфига</summary>
public class SettingsElements
{
    /// <summary> Имя препятствия </summary>
    [JsonProperty("t")]
    public TypeName type;
    /// <summary> Периодичность появления препятствия </summary>
    public int frequency;
    /// <summary> Количество препятствия</summary>
    public int maxCount;
}

/// <summary>
/// reward holds plain strings, while rewardBoosters holds typed items with quantities.
/// </summary>
public class RewardGroup
{
    public List<string> reward;
    public List<RewardItem> rewardBoosters;
    public Sprite presentImage;
}
