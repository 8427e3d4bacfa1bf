/*
 * Keeps treasure chest state in a lazily created singleton. The private constructor loads the
 * chest config once from local data. The chest level lives in player progress and is sent to the
 * server on every set. Collected chests are cached from player prefs, and the art asset loads on
 * first use. Chest numbers start at 1, and level 0 means no chest has been reached.
 */
using System.Collections.Generic;
using TelreVex.MagicBakery;
using UnityEngine;
using DorbeRo.Match2;

public class TreasureChestModel
{
	public const int MAX_LEVELS = 3;
	public const int ZERO_LEVEL = 0;

	private static TreasureChestModel _instance;

	private TreasureChestJson _treasureChestJson;

	public int finishTime;

	private TreasureChestPrefsDataWrapper collectedData;

	private TreasureChestArt _art;

	private TreasureChestModel()
	{
		string json = LocalDataManager.LoadData("TreasureChest", false, false);
		_treasureChestJson = LocalDataManager.Deserialize<TreasureChestJson>(json);
	}

	public static TreasureChestModel Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new TreasureChestModel();
			}
			return _instance;
		}
	}

	public int CurrentLevel
	{
		get
		{
			return PlayerProgressManager.Instance.progress.treasureChestDatas.treasureChestLevel;
		}
		set
		{
			PlayerProgressManager.Instance.progress.treasureChestDatas.treasureChestLevel = value;
			ServerManager.Instance.SendTChLevel();
		}
	}

	public int MaxLevel
	{
		get
		{
			return _treasureChestJson.allLevels.Count;
		}
	}

	public TreasureChestPrefsDataWrapper CollectedChests
	{
		get
		{
			// Reads player prefs only while the cache is empty. The setter stores the value in the
			// cache and writes it back to prefs.
			if (collectedData == null)
			{
				collectedData = GeneralPlayerPrefs.treasureChestCollectedChests;
			}
			return collectedData;
		}
		set
		{
			collectedData = value;
			GeneralPlayerPrefs.treasureChestCollectedChests = collectedData;
		}
	}

	public TreasureChestArt Art
	{
		get
		{
			_art = _art ?? Resources.Load<TreasureChestArt>("ScriptableObject/TreasureChestArt");
			return _art;
		}
	}

	public bool NeedShowTreasureChestByBaseConditions()
	{
		bool needShow = false;
		bool isEnabled = _treasureChestJson.enabled;
		// Shows the chest one level early. For example, a startLevel of 10 shows it once
		// currentLevel reaches 9.
		bool isLevelReached = PlayerProgressManager.Instance.progress.currentLevel >= _treasureChestJson.startLevel - 1;
		if (isEnabled && isLevelReached)
		{
			needShow = true;
		}
		return needShow;
	}

	public void CheckServerData()
	{
		ServerManager.Instance.RequestForGetTreasureChestExpTime();
	}

	public List<TCLevel> GetTreasureChestLevels()
	{
		return _treasureChestJson.allLevels;
	}

	public void SetLevelCompleted()
	{
		// Caps the level at MAX_LEVELS (3), not at MaxLevel from the config.
		if (CurrentLevel < MAX_LEVELS)
		{
			CurrentLevel++;
		}
	}

	public List<RewardItem> GetRewardByChestNumber(int number)
	{
		// Chest numbers are 1-based, so number 1 reads allLevels[0].
		return _treasureChestJson.allLevels[number - 1].reward;
	}

	public List<RewardItem> GetCurrentReward()
	{
		if (CurrentLevel > ZERO_LEVEL)
		{
			return GetRewardByChestNumber(CurrentLevel);
		}
		return new List<RewardItem>();
	}

	public bool WasChestOpened(int number)
	{
		// Chest n counts as opened when the level is at least n. For example, level 2 covers
		// chests 1 and 2.
		return PlayerProgressManager.Instance.progress.treasureChestDatas.treasureChestLevel >= number;
	}

	[System.Serializable]
	public class TreasureChestPrefsDataWrapper
	{
		public List<int> collectedChests = new List<int>();
	}
}
