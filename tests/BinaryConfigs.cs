using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Context;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.VO;
using DorbeRo.VO.Bank;
using Injection;
using Traveling.HillClimb;
using Traveling.Managers.Map;
using Traveling.Managers.Purchasing.Common;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// The configs that the game reads as binary files, handed to it as objects built here: a scene component of the start
    /// object (the start installs those into its context), which binds a stand-in for the local data manager's two binary
    /// reads under the game's LocalDataManager, the class that the game links to ILocalDataManager.
    /// </summary>
    public class BinaryConfigs : MonoBehaviour, IExtension
    {
        /// <summary>Each binary file by the name the game reads it under.</summary>
        public readonly Dictionary<string, object> Files = new Dictionary<string, object>();

        public ConfigJson Config => (ConfigJson)Files["Config"];

        public BinaryConfigs()
        {
            const string episodes = "UIElements/Map/Episodes/Meta/";
            Files["Config"] = new ConfigJson
            {
                maxLives = 5, singleLifeTimeRegeneration = TimeSpan.FromMinutes(30), maxUnlimLivesDurationDays = 7,
                coinsCreateUser = 500, coinLogInFB = 300, forceUpdateReward = new List<DorbeRo.VO.RewardItem>(),
                levelAbilityTutorial = 100, powerUpTutorial = 100, eraserTutorial = 100, colorMagnetTutorial = 100,
                rollingPinTutorial = 100, boxOfSodaTutorial = 100, postcardTutorial = 100, teamTutorial = 100, starChestOpen = 100,
            };
            Files["CrownRush"] = new CrownRushJson { Enabled = false, StartLevel = 100, AllLevels = new List<CrownRushLevelVO>() };
            Files["StarChests"] = new DorbeRo.VO.StarChestsJson
            {
                StarsNeed = 3,
                AllChests = new List<StarChestVO> { new StarChestVO { Id = 0, PictureId = "0", Rewards = Rewards(GeneralItemId.Coin, 50) } },
            };
            Files["TreasureChest"] = new TreasureChestJson
            {
                Enabled = true, StartLevel = 100,
                ChestsVO = new List<TreasureChestVO> { new TreasureChestVO { Id = 1, LevelsDelta = 0, Reward = Rewards(GeneralItemId.Coin, 100) },
                    new TreasureChestVO { Id = 2, LevelsDelta = 1, Reward = Rewards(GeneralItemId.Coin, 200) }, new TreasureChestVO { Id = 3, LevelsDelta = 2, Reward = Rewards(GeneralItemId.Coin, 300) } },
            };
            Files["BankProductConfig"] = new BankProductConfig
            {
                version = 1,
                BankProductList = new List<BankProductItemDTO> { BankProductItemDTO.GetSimplePack(1, 1000, 1.99f), BankProductItemDTO.GetSimplePack(2, 5000, 7.99f) },
            };
            Files["AdsConfig"] = new DorbeRo.Traveling.Managers.Ads.AdsConfig { placementsConfigs = new List<DorbeRo.Traveling.Managers.Ads.AdsPlacementConfig>() };
            Files[Path.Combine("HillClimb", "HillClimbConfig")] = new HillClimbConfigDTO { levelsCount = 5, reward = Rewards(GeneralItemId.Coin, 100) };
            // The episode the map opens for a new player (MapProgressManager.CheckEmbeddedEpisodes), its points numbered from 1 and placed from
            // its centre (11): at 1 to 23 on the map, in its bounds (-1 to 23), where the map's camera, which stays in the episode, shows them.
            Files[episodes + "EpisodesManifest"] = new List<string> { "Amsterdam" };
            var points = new List<MapPointMeta>();
            for (var level = 0; level < 12; level++)
                points.Add(new MapPointMeta(level + 1) { Bounds = new MapBoundsMeta(new Vector3(0, level * 2 - 10, 0), Vector3.one) });
            Files[episodes + "Amsterdam"] = new MapEpisodeMeta
            {
                Id = "Amsterdam", AssetName = "episode_1", OpenOrder = 0, CactusPostfix = "amsterdam", Points = points,
                InfoPoints = new List<MapInfoPointMeta>(), Bounds = new MapBoundsMeta(new Vector3(0, 11, 0), new Vector3(10, 24, 1)),
            };
            Files[episodes + "EpisodesPostcardsManifest"] = new List<string>();
        }

        private static List<DorbeRo.VO.RewardItem> Rewards(GeneralItemId id, int quantity) => new List<DorbeRo.VO.RewardItem> { new DorbeRo.VO.RewardItem { Id = id, Quantity = quantity } };

        public void Extend(IContext context)
        {
            context.Install(new Link(new LocalData(this), typeof(LocalDataManager)));
        }

        /// <summary>The game's LocalDataManager, but for its two binary reads, which give the objects above.</summary>
        private sealed class LocalData : ILocalDataManager
        {
            private readonly LocalDataManager _game = new LocalDataManager();
            private readonly BinaryConfigs _configs;
            private ConfigJson _config;

            public LocalData(BinaryConfigs configs) { _configs = configs; }

            [Inject] public IInjector Injector { set { value.Inject(_game); } }

            public byte[] LoadBinaryData(string nameFile, bool fullpath = false) =>
                _configs.Files.ContainsKey(nameFile) ? Encoding.UTF8.GetBytes(nameFile) : _game.LoadBinaryData(nameFile, fullpath);
            public T Deserialize<T>(byte[] data) =>
                _configs.Files.TryGetValue(Encoding.UTF8.GetString(data), out var config) ? (T)config : _game.Deserialize<T>(data);

            public void EarlyInit()
            {
                _config = Deserialize<ConfigJson>(LoadBinaryData("Config"));
                OnEarlyInitEvent(this);
            }

            public ConfigJson Config => _config;
            public event Action<IEarlyInitializeManager> OnEarlyInitEvent = m => { };
            public OneListener<string> OnFileSaveErrorSignal { get => _game.OnFileSaveErrorSignal; set => _game.OnFileSaveErrorSignal = value; }
            public string Serialize<T>(T jsonObject) => _game.Serialize(jsonObject);
            public T Deserialize<T>(string data) => _game.Deserialize<T>(data);
            public string LoadData(string nameFile, bool fullpath = false, bool useEncryption = false) => _game.LoadData(nameFile, fullpath, useEncryption);
            public void SaveData(string path, string data, bool useEncryption = false) => _game.SaveData(path, data, useEncryption);
            public void DeleteFile(string path) => _game.DeleteFile(path);
            public void DeleteAllFilesLoadedFromCDN() => _game.DeleteAllFilesLoadedFromCDN();
            public void AddText(FileStream fs, string value) => _game.AddText(fs, value);
            public void DeleteProgress() => _game.DeleteProgress();
            public void RenameProgress() => _game.RenameProgress();
        }
    }
}
