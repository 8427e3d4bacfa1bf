/*
 * Builds a fixed star-chest configuration in code and saves it as JSON. CreateJson creates one
 * RewardItem object per reward, then combines them into fifteen lists of three items each. It
 * wraps the lists in StarChests numbered 0 to 14 in order and marks the table as on with 25 stars
 * needed. DataConvert then serializes the whole table and saves it under the name StarChests.
 */
using System.Collections.Generic;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Match2;

public class StarChestEditor :MonoBehaviour
{
    private static void CreateJson()
    {
        StarChestsJson starChestsJson = new StarChestsJson();

        // Each RewardItem object is shared by several lists, so editing one of these objects
        // changes every chest that contains it.
        RewardItem colorMagnet = new RewardItem
        {
            id = GeneralItemId.ColorMagnet,
            quantity = 1
        };

        RewardItem bombBooster = new RewardItem
        {
            id = GeneralItemId.BombBooster,
            quantity = 1
        };

        RewardItem boxOfSoda = new RewardItem
        {
            id = GeneralItemId.BoxOfSoda,
            quantity = 1
        };

        RewardItem rollingPin = new RewardItem
        {
            id = GeneralItemId.RollingPin,
            quantity = 1
        };

        RewardItem colorBombBooster = new RewardItem
        {
            id = GeneralItemId.ColorBombBooster,
            quantity = 1
        };

        RewardItem eraser = new RewardItem
        {
            id = GeneralItemId.Eraser,
            quantity = 1
        };

        RewardItem infinityShort = new RewardItem
        {
            id = GeneralItemId.InfinityLives,
            quantity = 1800
        };

        RewardItem infinityLong = new RewardItem
        {
            id = GeneralItemId.InfinityLives,
            quantity = 3600
        };

        RewardItem lineBooster = new RewardItem
        {
            id = GeneralItemId.LineBooster,
            quantity = 1
        };

        // Two coin amounts are used: 40 in chests 0, 4, 6, 12 and 14, and 25 in the other chests.
        RewardItem rewardCoinOne = new RewardItem
        {
            id = GeneralItemId.Coin,
            quantity = 25
        };

        RewardItem rewardCoinCouple = new RewardItem
        {
            id = GeneralItemId.Coin,
            quantity = 40
        };

        // Every list starts with a coin reward followed by two items. List n goes to the chest
        // with id n-1.
        List<RewardItem> rewards1 = new List<RewardItem> {rewardCoinCouple, colorMagnet, lineBooster };
        List<RewardItem> rewards2 = new List<RewardItem> {rewardCoinOne, eraser, colorBombBooster };
        List<RewardItem> rewards3 = new List<RewardItem> {rewardCoinOne, boxOfSoda, lineBooster };
        List<RewardItem> rewards4 = new List<RewardItem> {rewardCoinOne, rollingPin, bombBooster};
        List<RewardItem> rewards5 = new List<RewardItem> {rewardCoinCouple, eraser, colorBombBooster };
        List<RewardItem> rewards6 = new List<RewardItem> {rewardCoinOne, rollingPin, bombBooster };
        List<RewardItem> rewards7 = new List<RewardItem> {rewardCoinCouple, boxOfSoda, colorBombBooster };
        List<RewardItem> rewards8 = new List<RewardItem> {rewardCoinOne, eraser, bombBooster};
        List<RewardItem> rewards9 = new List<RewardItem> {rewardCoinOne, colorMagnet, lineBooster };
        List<RewardItem> rewards10 = new List<RewardItem> {rewardCoinOne, boxOfSoda, colorBombBooster, };
        List<RewardItem> rewards11 = new List<RewardItem> {rewardCoinOne, rollingPin, bombBooster };
        List<RewardItem> rewards12 = new List<RewardItem> {rewardCoinOne, colorMagnet, colorBombBooster};
        List<RewardItem> rewards13 = new List<RewardItem> {rewardCoinCouple, boxOfSoda, lineBooster };
        List<RewardItem> rewards14 = new List<RewardItem> {rewardCoinOne, eraser, bombBooster};
        List<RewardItem> rewards15 = new List<RewardItem> {rewardCoinCouple, rollingPin, colorBombBooster };

        // pictureId is left unset on every chest.
        List<StarChest> starChest = new List<StarChest>
        {
            new StarChest {id = 0, rewards = rewards1},
            new StarChest {id = 1, rewards = rewards2},
            new StarChest {id = 2, rewards = rewards3},
            new StarChest {id = 3, rewards = rewards4},
            new StarChest {id = 4, rewards = rewards5},
            new StarChest {id = 5, rewards = rewards6},
            new StarChest {id = 6, rewards = rewards7},
            new StarChest {id = 7, rewards = rewards8},
            new StarChest {id = 8, rewards = rewards9},
            new StarChest {id = 9, rewards = rewards10},
            new StarChest {id = 10, rewards = rewards11},
            new StarChest {id = 11, rewards = rewards12},
            new StarChest {id = 12, rewards = rewards13},
            new StarChest {id = 13, rewards = rewards14},
            new StarChest {id = 14, rewards = rewards15}
        };

        starChestsJson.isOn = true;
        starChestsJson.starChests = starChest;
        // This value is serialized under the short key s.
        starChestsJson.starsNeed = 25;

        string json = DataConvert.Serialize(starChestsJson);

        DataConvert.SaveData("StarChests", json, true);
    }
}
