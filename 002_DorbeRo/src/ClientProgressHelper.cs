using MagicBakery.TimeManagement;
using ServerJsonModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using DorbeRo.Match2;

public static class ClientProgressHelper
{

    public static event Action OnNewProgressInit;
    public static void InitNewProgress(ServerJsonModels.StatusProgress serverProgress)
    {
        PlayerProgress progress = new PlayerProgress();
        progress.fbId = PlayerProgressManager.Instance.progress.fbId;
        progress.deviceId = PlayerProgressManager.Instance.progress.deviceId;
        progress.chosenAccount = PlayerProgressManager.Instance.progress.fbId;
        progress.social = PlayerProgressManager.Instance.progress.social;

        progress.lifesCount = serverProgress.serverGeneralGroup.livesCount;
        progress.starChestsOpen = serverProgress.serverGeneralGroup.openStarChests;
        int starsInventoryCount = 0;
        //локально хранится максимальное число звёзд - 25 
        //и если пользователь собирает по 25 звёзд всё время, то количество звёзд будет равно openStarChests * 25
        //для исправления этого добавлена локальная проверка условия ниже
        if (serverProgress.inventory.stars > 25)
        {
            starsInventoryCount = serverProgress.inventory.stars - serverProgress.serverGeneralGroup.openStarChests * 25;
        }
        else
        {
            starsInventoryCount = serverProgress.inventory.stars;
        }
        starsInventoryCount = Mathf.Clamp(starsInventoryCount, 0, 25);
        progress.stars = starsInventoryCount;
        progress.coins = serverProgress.inventory.coins;
        foreach (var item in serverProgress.inventory.boosters)
        {
            progress.purchases.Add((GeneralItemId)item.Key, item.Value);
        }

        progress.completed = new Dictionary<int, EpisodeSaveData>();

        if (serverProgress.completedLevels.Count > 0)
        {
            progress.wasMapVisited = true;
        }
        
        // let it be at until old model without 1st Episode level system doesn't deleted
        if (serverProgress.completedLevels.Find(x => x.levelNumber == 0) is null) 

            foreach (ServerJsonModels.ServerCompletedLevel item in serverProgress.completedLevels)
            {
                item.levelNumber -= 1;
            }

        for (int i = 0; i < serverProgress.completedLevels.Count; i++)
        {
            ServerJsonModels.ServerCompletedLevel item = serverProgress.completedLevels[i];
            LevelProgress level = new LevelProgress();
            level.levelNumber = item.levelNumber;
            level.episodeID = item.episodeID;
            level.bestScore = item.bestScore;
            level.starsCount = item.starsCount;

            progress.complete.Add(level);

            Tutorial tutorial = new Tutorial()
            {
                episode = "Episode_1_",
                levelNumber = item.levelNumber,
                complete = true
            };
            progress.tutorial.Add(tutorial);

            if (!progress.completed.ContainsKey(level.episodeID))
            {
                progress.completed.Add(level.episodeID, new EpisodeSaveData());
                progress.completed[level.episodeID].levelCount = Game.GetEpisodeLevelCountById(level.episodeID);
            }

            LevelItem levelItem = new LevelItem();
            int offset = GetLevelOffset(item.levelNumber);
            levelItem.level = item.levelNumber - offset;
            levelItem.score = item.bestScore;
            levelItem.stars = item.starsCount;

            if (progress.completed[level.episodeID].levelItemList.Count >= progress.completed[level.episodeID].levelCount)
            {
                continue;
            }
            progress.completed[level.episodeID].levelItemList.Add(levelItem);

        }

        foreach (KeyValuePair<int, EpisodeSaveData> item in progress.completed)
        {
            List<LevelItem> completedLevels = item.Value.levelItemList.Select((levelItem, level) =>
            {
                if (levelItem.level == level)
                {
                    return levelItem;
                }
                return new LevelItem()
                {
                    level = level,
                    score = 1000,
                    stars = 1,
                    moves = 0,
                    starsToAdd = 0
                };
            }).ToList();

            item.Value.levelItemList = completedLevels;
        }
        //получение данных о лайфах
        //для просчета времени потраченого на лайфы
        progress.lastFreeSpin = DateTime.UtcNow.AddSeconds(serverProgress.serverTimeGroup.lastFreeSpin);
        progress.lastLifeTime = DateTime.UtcNow.AddSeconds(serverProgress.serverTimeGroup.lastLifeTime);

        progress.unlimitedLifeTimeEnding = DateTime.UtcNow;
        if (serverProgress.serverTimeGroup.unlimitedLifeTime > 0)
        {
            UnlimitedLivesTimer.Instance.AddInvoke(new TimeSpan(0, 0, serverProgress.serverTimeGroup.unlimitedLifeTime));
        }

        progress.lifesCount = GameManager.Instance.config.maxLives;
        progress.lastLifeTime = DateTime.MinValue;
        if (serverProgress.serverTimeGroup.lastLifeTime > 0)
        {
            float lifesDelay = serverProgress.serverTimeGroup.lastLifeTime;
            int lifesReload = Mathf.RoundToInt(lifesDelay / (float)GameManager.Instance.config.singleLifeTimeRegeneration.TotalSeconds);
            progress.lifesCount = GameManager.Instance.config.maxLives - lifesReload;
            if (progress.lifesCount < 0)
            {
                progress.lifesCount = 0;
            }
        }
        if (serverProgress.slotMachine != null)
        {
            progress.slotMachineUses = serverProgress.slotMachine.freeSpin;
            progress.premiumSlotMachineUses = serverProgress.slotMachine.payedSpin;
        }


        if (serverProgress.crownRushData != null)
            {
            progress.crownRushDatas.crownRushLevel = serverProgress.crownRushData.crownRushLevel;
            progress.crownRushDatas.crownRushExpTime = serverProgress.crownRushData.crownRushExpTime;
        }

        progress.hcProgress = PlayerProgressManager.Instance.progress.hcProgress;

        if (serverProgress.treasureChestData != null)
        {
            progress.treasureChestDatas.treasureChestLevel = serverProgress.treasureChestData.treasureChestLevel;
            progress.treasureChestDatas.treasureChestExpTime = serverProgress.treasureChestData.treasureChestExpTime;
        }

        if (serverProgress.dailyData != null)
        {
            progress.wheel.dailyDay = Mathf.Clamp(serverProgress.dailyData.dailyDay, 0, GameManager.Instance.wheelOfFortune.spins.Last().maxSpinNumber);
            progress.wheel.dailyTimeExp = serverProgress.dailyData.dailyTimeExpiration;
        }


        progress.openElements = new List<GeneralItemId>();
        if (serverProgress.serverGeneralGroup.currentLevel >= GameManager.Instance.config.eraserTutorial)
        {
            progress.openElements.Add(GeneralItemId.Eraser);
        }

        if (serverProgress.serverGeneralGroup.currentLevel >= GameManager.Instance.config.colorMagnetTutorial)
        {
            progress.openElements.Add(GeneralItemId.ColorMagnet);
        }

        if (serverProgress.serverGeneralGroup.currentLevel >= GameManager.Instance.config.rollingPinTutorial)
        {
            progress.openElements.Add(GeneralItemId.RollingPin);
        }

        if (serverProgress.serverGeneralGroup.currentLevel >= GameManager.Instance.config.boxOfSodaTutorial)
        {
            progress.openElements.Add(GeneralItemId.BoxOfSoda);
        }

        if (serverProgress.serverGeneralGroup.currentLevel >= GameManager.Instance.config.levelAbilityTutorial)
        {
            progress.openElements.Add(GeneralItemId.LevelAbility);
        }

        if (serverProgress.serverGeneralGroup.currentLevel >= GameManager.Instance.config.powerUpTutorial)
        {
            progress.openElements.Add(GeneralItemId.LineBooster);
            progress.openElements.Add(GeneralItemId.BombBooster);
            progress.openElements.Add(GeneralItemId.ColorBombBooster);
        }

        if (progress.metaTutorial is null)
        {
            progress.metaTutorial = new List<MetaTutorialProgressItem>();
        }

        if (serverProgress.serverGeneralGroup.currentLevel >= GameManager.Instance.config.starChestOpen)
        {
            MetaTutorialProgressItem metaTutorialProgress0 = new MetaTutorialProgressItem();
            metaTutorialProgress0.levelNumber = 2;
            metaTutorialProgress0.complete = true;
            progress.metaTutorial.Add(metaTutorialProgress0);
        }
        if (serverProgress.serverGeneralGroup.openStarChests > 0)
        {
            MetaTutorialProgressItem metaTutorialProgress2 = new MetaTutorialProgressItem();
            metaTutorialProgress2.levelNumber = 3;
            metaTutorialProgress2.complete = true;
            progress.metaTutorial.Add(metaTutorialProgress2);
        }
        if (serverProgress.serverGeneralGroup.publishedPictureCount > 0)
        {
            MetaTutorialProgressItem metaTutorialProgress1 = new MetaTutorialProgressItem();
            metaTutorialProgress1.levelNumber = 5;
            metaTutorialProgress1.complete = true;
            progress.metaTutorial.Add(metaTutorialProgress1);

            MetaTutorialProgressItem StarterPackTutorialProgress1 = new MetaTutorialProgressItem();
            StarterPackTutorialProgress1.levelNumber = 8;
            StarterPackTutorialProgress1.complete = true;
            progress.metaTutorial.Add(StarterPackTutorialProgress1);
        }
        if (serverProgress.dailyData != null && serverProgress.dailyData.dailyDay > 0)
        {
            MetaTutorialProgressItem metaTutorialProgress4 = new MetaTutorialProgressItem();
            metaTutorialProgress4.levelNumber = 10;
            metaTutorialProgress4.complete = true;
            progress.metaTutorial.Add(metaTutorialProgress4);
        }

        string assetBundleManifest = LocalDataManager.LoadData(Path.Combine(ConstPath.APPLICATION, "ManifestCDN"), true, false);

        if (!string.IsNullOrEmpty(assetBundleManifest))
        {
            ManifestCDN manifestServer = LocalDataManager.Deserialize<ManifestCDN>(assetBundleManifest);
            progress.cdnRevision = manifestServer.revCDN;
            progress.assetbundlesVersion = manifestServer.bv;
            progress.serverRevision = manifestServer.revSERVER;
        }

        if (!string.IsNullOrEmpty(serverProgress.postCardStorage))
        {
            PostcardStorageDTO postcardStorage = LocalDataManager.Deserialize<PostcardStorageDTO>(serverProgress.postCardStorage);
            progress.postcardChest = postcardStorage.chestProgress;
            progress.passedInfoPointList = postcardStorage.passedInfoPointList;
        }

        progress.lastLevelResult.isLevelComplete = true;

        string content = LocalDataManager.Serialize(progress);
        bool useEncrypt = false;
#if !ENABLE_DEBUG
        useEncrypt = true;
#endif
        LocalDataManager.SaveData(Path.Combine(ConstPath.APPLICATION, "PlayerProgress"), content, useEncrypt);
        PlayerProgressManager.Instance.ReInstance();

        OnNewProgressInit?.Invoke();
    }

    public static int GetLevelOffset(int level)
    {
        // first
        if (level < 20)
        {
            return 0;
        }
        level -= 20;
        return 20 + (level / 40) * 40;
    }
}
