/*
 * Keeps the star chest icon in step with the player's stars. The displayed count is progress.stars
 * minus the stars still flying toward the chest. PointStarsController events set that in-flight
 * count and count it down, and each change goes through the StarCount setter. The setter opens or
 * closes the chest and pushes the numbers to StarChestIconView. A click queues either the rewards
 * popup or the star chest popup on the StateManager's postponed list.
 */
using System;
using TelreVex;
using TelreVex.MagicBakery;
using UnityEngine;
using DorbeRo.Match2;

public class StarChestController : MonoBehaviour
{
	/// <summary>
	/// Offset added to both the slider's value and its maximum. Example: 3 of 20 stars shows 10/27,
	/// so any progress above zero shows a visible fill.
	/// </summary>
	private const int MIN_STARS_COUNT = 7;
	
	private StarChestIconView _iconView;
	private int _starCount;

	public int StarCount
	{
		get => _starCount;
		// At or above starsNeed, the first time (flag false) calls Open, which sets the flag;
		// later calls go to ContiniousOpen. Below the threshold, Close runs. The view is then
		// updated with the new numbers.
		set
		{
			if (value >= ProgressModel.StarChests.starsNeed)
			{
				if (!ProgressModel.progress.isStarChestAvailableToOpen)
				{
					Open();
				}
				else
				{ 
					ContiniousOpen();
				}
			}
			else
			{
				Close();
			}
			
			_starCount = value;
			_iconView.StarsCount = value;
			_iconView.StarsNeeded = ProgressModel.StarChests.starsNeed;
			_iconView.StarsMinCount = MIN_STARS_COUNT;
			_iconView.StarsToAchieve = StarsToObtainCount;
			_iconView.Bind();
		}
	}

	private PlayerProgressManager ProgressModel { get => PlayerProgressManager.Instance; }
	public int StarsToObtainCount { get; set; }

	private void Awake()
	{
		_iconView = GetComponent<StarChestIconView>();
		_iconView.Init();

		// StarsToObtainCount is 0 here unless it was set beforehand, so the display starts from
		// the saved star total.
		StarCount = PlayerProgressManager.Instance.progress.stars - StarsToObtainCount;
	}

	private void OnEnable()
	{
		PointStarsController.OnStarsFlyStart += SetStarsToObtainCount;
		PointStarsController.OnStarHit += AchieveStar;
		StarChestIconView.OnClickedEvent += OnStarChestClickedCallback;
	}

	private void OnDisable()
	{
		PointStarsController.OnStarsFlyStart -= SetStarsToObtainCount;
		PointStarsController.OnStarHit -= AchieveStar;
		StarChestIconView.OnClickedEvent -= OnStarChestClickedCallback;
	}

	private void OnDestroy()
	{
		_iconView.DeInit();
		_iconView = null;
	}
	
	/// <summary>
	/// Example: 15 saved stars and 3 in flight show 12; each AchieveStar then raises it to 13, 14
	/// and 15.
	/// </summary>
	private void SetStarsToObtainCount(int count)
	{
		StarsToObtainCount = count;
		StarCount = PlayerProgressManager.Instance.progress.stars - StarsToObtainCount;
	}
	
	private void AchieveStar()
	{
		StarsToObtainCount--;
		StarCount = PlayerProgressManager.Instance.progress.stars - StarsToObtainCount;
		_iconView.AchieveStar();
	}

	private void Open()
	{
		ProgressModel.progress.isStarChestAvailableToOpen = true;
		_iconView.Open(false);
	}
	
	private void ContiniousOpen()
	{
		// Requires a level strictly above starChestOpen. The ready analytics event is sent once,
		// until StarChestIconView.OnButtonClick clears the flag.
		if (ProgressModel.progress.currentLevel > GameManager.Instance.config.starChestOpen)
		{
			_iconView.Open(true);
			if (!GeneralPlayerPrefs.StarChestAnalyticSended)
			{
				AnalyticService.StarChestReady();
				GeneralPlayerPrefs.StarChestAnalyticSended = true;
			}
		}
	}

	private void Close()
	{
		// Uses >=, unlike the strict check in ContiniousOpen.
		if (ProgressModel.progress.currentLevel >= GameManager.Instance.config.starChestOpen)
		{
			_iconView.Close();
		}
	}
	
	public void ForceUpdate()
	{
		StarCount = PlayerProgressManager.Instance.progress.stars - StarsToObtainCount;
	}

	private void OnStarChestClickedCallback()
	{
		// A full chest queues the rewards popup. Otherwise the info popup is queued, unless a
		// rewards popup is already waiting.
		if (StarCount >= ProgressModel.StarChests.starsNeed)
		{
			RegisterShowRewardsPopUp();
		}
		else if(!StateManager.Instance.PostponedPopUp.Contains(EPopUpPriority.RewardsChest))
		{
			RegisterShowStarChestPopUp();
		}
	}

	private void RegisterShowRewardsPopUp()
	{
		SoundManager.Instance.PlaySfxSound("gui_button_sound_v4");
		
		// Lowers only the displayed count, so the setter closes the chest at once. Example: 23
		// stars with 20 needed shows 3. progress.stars itself is not changed here.
		StarCount = ProgressModel.progress.stars - ProgressModel.StarChests.starsNeed;
		PostponedPopUpManager.PopUpItem popUpItem = new PostponedPopUpManager.PopUpItem(EPopUpPriority.RewardsChest);
		
		popUpItem.SetCondition(() => true);
		popUpItem.SetAction(() =>
		{
			RewardGroup reward = MatchManager.Instance.playModeWidget.GetReward();
			RewardsChestPopUp.SetRewards(RewardsChestTypes.Star, reward.rewardBoosters);
			if (StateManager.Instance.CurrentState != StateType.RewardsChest)
				StateManager.Instance.ChangeState(StateType.RewardsChest);
			
			// Recomputes from progress.stars and the in-flight count, replacing the value set when
			// the popup was queued.
			ForceUpdate();
		});
		
		StateManager.Instance.PostponedPopUp.Add(popUpItem);
	}

	private void RegisterShowStarChestPopUp()
	{
		SoundManager.Instance.PlaySfxSound("gui_button_sound_v4");
		
		PostponedPopUpManager.PopUpItem popUpItem = new PostponedPopUpManager.PopUpItem(EPopUpPriority.StarChest);
        
		// Waits until the StateManager is not in the middle of opening a state; the rewards popup
		// above has no such wait.
		popUpItem.SetCondition(() => !StateManager.Instance.isOpeningState);
		popUpItem.SetAction(() =>
		{
			if (StateManager.Instance.CurrentState != StateType.StarChest)
				StateManager.Instance.ChangeState(StateType.StarChest);
		});
        
		StateManager.Instance.PostponedPopUp.Add(popUpItem);		
	}
}
