/*
 * Shown when the player is out of lives. It displays the life count and either the time to the
 * next free life or an unlimited-lives countdown, and offers a coin refill or asking friends for
 * lives and sending them lives. OnEnable subscribes to timer, life-value and locale events and
 * OnDisable drops them; these events refresh the display and close the popup once lives are full.
 * In the game scene, gaining lives reloads or retries the level. A trip to the bank for coins is
 * remembered in _bankWasActive so the next Show can go straight back to the game.
 */
using TelreVex.MagicBakery;
using MagicBakery.TimeManagement;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Match2;

public class NoMoreLivesPopUp : BehaviourPopUp
{
	[SerializeField] TextMeshProUGUI _refillAllCoinsCount;
	[SerializeField] TextMeshProUGUI _refillLivesLabel;
	[SerializeField] TextMeshProUGUI _popUpTitle;
	[SerializeField] TextMeshProUGUI _freeLifeInText;

	[SerializeField] TextMeshProUGUI _timerText;
	[SerializeField] TextMeshProUGUI _fullText;
	[SerializeField] TextMeshProUGUI _livesCountText;
	[SerializeField] TextMeshProUGUI _livesSendButton;
	[SerializeField] TextMeshProUGUI _livesAskButton;
	[SerializeField] Image _infinity;
	[SerializeField] GameObject _sendAskPanel;
	[SerializeField] GameObject _sendAskRefillPanel;
	[SerializeField] TextMeshProUGUI _unlimTimeText;

	[SerializeField] HintTrigger _hintSent;
	[SerializeField] HintTrigger _hintAsked;

	TimeTextFormat timeTextFormat;

	/// <summary>
	/// Cleared by SetLives and OnDisable; while true, OnApplicationFocus does not reload the game
	/// again.
	/// </summary>
	bool _gameSceneIsLoading;
	/// <summary>
	/// Set when a refill sends the player to the bank; read and cleared by the next Show.
	/// </summary>
	bool _bankWasActive;

	void OnEnable ()
	{
		_unlimTimeText.text = string.Empty;

		LivesTimer.Instance.TimerStart += TimerStartHandler;
		PlayerProgressManager.Instance.LifeValueChanged += LifeValueChangedHandler;
		Localization.LocaleManager.Instance.OnLocaleChangedEvent += UpdateLocales;

		UnlimitedLivesTimer.Instance.TimerStart += UnlimitedLivesTimerStartHandler;
		UnlimitedLivesTimer.Instance.TimerComplete += UnlimitedLivesTimerCompleteHandler;
	}

	void Initialize()
	{
		// Unlimited lives show the infinity icon and countdown and hide the count and regen timer.
		// Otherwise the regen timer shows only while lives are below max.
		if(PlayerProgressManager.Instance.IsUnlimitedLife)
		{
			_infinity.gameObject.SetActive(true);
			SetUnlimTimerEnabled(true);

			_livesCountText.gameObject.SetActive(false);
			_timerText.gameObject.SetActive(false);
			_freeLifeInText.gameObject.SetActive(false);
		}
		else
		{
			_infinity.gameObject.SetActive(false);
			SetUnlimTimerEnabled(false);

			_livesCountText.gameObject.SetActive(true);
			_timerText.gameObject.SetActive(true);
			_freeLifeInText.gameObject.SetActive(true);

			if(PlayerProgressManager.Instance.IsFullLives())
			{
				_freeLifeInText.gameObject.SetActive(false);
				_timerText.gameObject.SetActive(false);
			}
			else
			{
				_freeLifeInText.gameObject.SetActive(true);
				_timerText.gameObject.SetActive(true);
			}
		}
	}

	void OnDisable()
	{
		LivesTimer.Instance.TimerStart -= TimerStartHandler;
		PlayerProgressManager.Instance.LifeValueChanged -= LifeValueChangedHandler;
		Localization.LocaleManager.Instance.OnLocaleChangedEvent -= UpdateLocales;

		UnlimitedLivesTimer.Instance.TimerStart -= UnlimitedLivesTimerStartHandler;
		UnlimitedLivesTimer.Instance.TimerComplete -= UnlimitedLivesTimerCompleteHandler;

		_gameSceneIsLoading = false;
	}

	void UnlimitedLivesTimerStartHandler(TimeSpan timerDuration)
	{
		_infinity.gameObject.SetActive(true);
		SetUnlimTimerEnabled(true);

		_livesCountText.gameObject.SetActive(false);
		_timerText.gameObject.SetActive(false);
		_freeLifeInText.gameObject.SetActive(false);
	}

	void UnlimitedLivesTimerCompleteHandler(bool completedWithOvershoot)
	{
		_infinity.gameObject.SetActive(false);
		SetUnlimTimerEnabled(false);

		_livesCountText.gameObject.SetActive(true);
		_timerText.gameObject.SetActive(true);
		_freeLifeInText.gameObject.SetActive(true);
	}

	void SetUnlimTimerEnabled(bool enabled)
	{
		if(enabled)
		{
			_unlimTimeText.gameObject.SetActive(true);

			// The remaining time is read once; TimerTick then counts down locally rather than
			// rereading the timer.
			int leftTime = (int)UnlimitedLivesTimer.Instance.TimeLeft.TotalSeconds;
			StartCoroutine(TimerTick(leftTime));
		}
		else
		{
			_unlimTimeText.gameObject.SetActive(false);
		}
	}

	IEnumerator TimerTick(int leftTime)
	{
		// Example: 3725 seconds shows 01:02:05, then 01:02:04 one second later, and so on down to
		// 00:00:01.
		while(leftTime > 0)
		{
			TimeSpan t = TimeSpan.FromSeconds(leftTime);
			string timeString = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);

			_unlimTimeText.text = timeString;

			yield return new WaitForSeconds(1f);

			leftTime--;
		}
	}

	void OnApplicationFocus(bool hasFocus)
	{
		// On returning to the app with lives in the game scene, the level is reloaded. Otherwise
		// the display is refreshed and the popup closes if lives reached max.
		if(hasFocus)
		{
			if(PlayerProgressManager.Instance.LivesGetCurrentCount() > 0 && LoaderScene.Instance.IsSceneGame)
			{
				if(_gameSceneIsLoading)
				{
					return;
				}

				base.CloseButton();
				LoaderScene.Instance.LoadGame();
			}
			else
			{
				SetLives();

				if(PlayerProgressManager.Instance.LivesGetCurrentCount() == GameManager.Instance.config.maxLives)
				{
					base.CloseButton();
				}
			}
		}
	}

	void TimerStartHandler(TimeSpan duration)
	{
		SetLives();
	}

	void LifeValueChangedHandler(int oldValue, int newValue)
	{
		if(!LoaderScene.Instance.IsSceneGame)
		{
			SetLives();
			if(PlayerProgressManager.Instance.LivesGetCurrentCount() == GameManager.Instance.config.maxLives)
			{
				base.CloseButton();
			}
		}
		else
		{
			// Inside the game scene, any life change closes the popup and moves to the retry
			// state.
			base.CloseButton();
			StateManager.Instance.ChangeState(StateType.LevelRetry);
		}
	}

	public override void Show ()
	{
		// Returning from the bank with lives in the game scene reloads the level instead of
		// showing the popup. The bank location, analytics and character animation below run either
		// way.
		if(_bankWasActive && LoaderScene.Instance.IsSceneGame && PlayerProgressManager.Instance.progress.lifesCount > 0)
		{
			LoaderScene.Instance.LoadGame();
		}
		else
		{
			// Must run before SetLives, which calls Display on the cached TimeTextFormat.
			CacheComponents();

			EnabledPopUp();
			SetLives();
			SetRefillButtonState();

			base.Show();
			Initialize();
			UpdateLocales();
		}

		_bankWasActive = false;

		PlayerProgressManager.Instance.AddBankTransactionLocation(AnalyticsConstantEvents.BankTransactionLocations.NoMoreLives);
		AnalyticService.WindowOpen(AnalyticsConstantEvents.Locations.NoMoreLives.ToString(), string.Empty);
		CharacterPool.Instance.characterObject.PlayAnimation(CharacterAnim.NoMoreLives);
	}

    private void SetRefillButtonState()
    {
        // With zero lives the refill variant of the send/ask panel is shown; any other count shows
        // the plain send/ask panel.
        if (PlayerProgressManager.Instance.LivesGetCurrentCount() == 0)
		{
			_sendAskPanel.SetActive(false);
			_sendAskRefillPanel.SetActive(true);
		}
		else
		{
			_sendAskPanel.SetActive(true);
			_sendAskRefillPanel.SetActive(false);
		}
    }

    void CacheComponents()
	{
		timeTextFormat = _timerText.GetComponent<TimeTextFormat>();
	}

	public override void CloseButton()
	{
		base.CloseButton();

		// Pops the newest saved state from the shop's state history, the counterpart of the push
		// in RefillButtonClick.
		if(ShopManager.Instance.previosStates.Count > 0)
		{
			ShopManager.Instance.previosStates.RemoveAt(ShopManager.Instance.previosStates.Count - 1);
		}

		if(LoaderScene.Instance.IsSceneGame)
		{
			LoaderScene.Instance.LoadMain();
		}
	}

	public override void Hide()
	{
		MatchManager.Instance.ClearInitialPowerUps();
		// Postponed popups are cleared only when a level-start one is among them.
		if(StateManager.Instance.PostponedPopUp.Contains(EPopUpPriority.LevelStart))
		{
			StateManager.Instance.PostponedPopUp.Clear();
		}

		// base.Hide runs only while the object is active in the hierarchy.
		if(gameObject.activeInHierarchy)
		{
			base.Hide();
		}
	}

	void SetLives()
	{
		_gameSceneIsLoading = false;
		bool isFullLives = PlayerProgressManager.Instance.IsFullLives();
		// The refill price is read on every refresh, so the label follows the shop's current
		// price.
		int lifePointsPrice = ShopManager.Instance.GetPrice(9);
		_refillAllCoinsCount.text = Helper.GameMoneyToString(lifePointsPrice);

		_livesCountText.text = PlayerProgressManager.Instance.LivesGetCurrentCount().ToString();

		_fullText.gameObject.SetActive(isFullLives);
		_timerText.gameObject.SetActive(!isFullLives);
		_freeLifeInText.gameObject.SetActive(!isFullLives);

		// Active unlimited lives override the full and timer labels set just above, hiding all
		// three.
		if(UnlimitedLivesTimer.Instance.IsLive)
		{
			_timerText.gameObject.SetActive(false);
			_freeLifeInText.gameObject.SetActive(false);
			_fullText.gameObject.SetActive(false);
		}

		if(!isFullLives)
		{
			timeTextFormat.Display(LivesTimer.Instance.TimeLeft);
		}
	}

	public void RefillButtonClick()
	{
		if(!PlayerProgressManager.Instance.IsFullLives())
		{
			SoundManager.Instance.PlaySfxSound("action_button_sound_view_v2");

			ShopManager.Instance.idCurrentBooster = GeneralItemId.fillLives;
			// When the item can't be bought, the current state is saved and the bank opens.
			// _bankWasActive then lets the next Show reload the level directly if lives were
			// gained.
			if(!PurchasesController.Instance.IsCanBuyItem((int)ShopManager.Instance.idCurrentBooster))
			{
				ShopManager.Instance.previosStates.Add(StateManager.Instance.CurrentState);
				StateManager.Instance.ChangeState(StateType.Bank);
				_bankWasActive = true;
			}
			else
			{
				// A completed purchase refreshes the labels and reloads the level after a short
				// delay.
				PurchasesController.Instance.BuyItem((int)ShopManager.Instance.idCurrentBooster, false);

				SetLives();

				StartCoroutine(ReloadGame());
			}
		}
		else
		{
			SoundManager.Instance.PlaySfxSound("gui_button_sound_v4");
		}
	}

	IEnumerator ReloadGame()
	{
		yield return new WaitForSeconds(0.25f);
		StateManager.Instance.ChangeState(StateType.none);
		// The load is skipped outside the game scene or while a scene is already loading.
		if(LoaderScene.Instance.IsSceneGame && !LoaderScene.Instance.IsLoadingScene)
		{
			LoaderScene.Instance.LoadGame();
		}
	}

	public void AskLivesButtonClick()
	{
		SoundManager.Instance.PlaySfxSound("gui_button_sound_v4");
		if(FacebookManager.Instance.IsLoggedIn)
		{
			if(!FacebookManager.Instance.HaveFriends)
			{
				FacebookManager.Instance.connectLocation = AnalyticsConstantEvents.Locations.Retry;
				FacebookManager.Instance.ShowInviteFriendsWindow();
			}
			else
			{
				// When the friends state is already active, another press does nothing.
				if(StateManager.Instance.CurrentState == StateType.Friends)
				{
					return;
				}

				// When no ask can be sent, a 2.5-second hint appears instead, if one is assigned.
				if(FacebookManager.Instance.gameRequests.CanSendAnyRequest(RequestType.AskForLife))
				{
					FacebookManager.Instance.currentRequestLocationData.requestType = RequestType.AskForLife;
					FacebookManager.Instance.currentRequestLocationData.location = AnalyticsConstantEvents.Locations.NoMoreLives;
					StateManager.Instance.ChangeState(StateType.Friends);
				}
				else if(_hintAsked) _hintAsked.SpawnHint(hinterCanMove: false, hintTime: 2.5f);
			}
		}
		else
		{
			// When not logged in, login starts with this popup recorded as the connect location.
			FacebookManager.Instance.connectLocation = AnalyticsConstantEvents.Locations.NoMoreLives;
			FacebookManager.Instance.Login();
		}
	}

	public void SendLivesButtonClick()
	{
		SoundManager.Instance.PlaySfxSound("gui_button_sound_v4");
		if(FacebookManager.Instance.IsLoggedIn)
		{
			if(!FacebookManager.Instance.HaveFriends)
			{
				FacebookManager.Instance.connectLocation = AnalyticsConstantEvents.Locations.Retry;
				FacebookManager.Instance.ShowInviteFriendsWindow();
			}
			else
			{
				if(StateManager.Instance.CurrentState == StateType.Friends)
				{
					return;
				}

				// Mirrors the ask flow with the SendLife request type and the send hint.
				if(FacebookManager.Instance.gameRequests.CanSendAnyRequest(RequestType.SendLife))
				{
					FacebookManager.Instance.currentRequestLocationData.requestType = RequestType.SendLife;
					FacebookManager.Instance.currentRequestLocationData.location = AnalyticsConstantEvents.Locations.NoMoreLives;
					StateManager.Instance.ChangeState(StateType.Friends);
				}
				else if(_hintSent) _hintSent.SpawnHint(hinterCanMove: false, hintTime: 2.5f);
			}
		}
		else
		{
			FacebookManager.Instance.connectLocation = AnalyticsConstantEvents.Locations.NoMoreLives;
			FacebookManager.Instance.Login();
		}
	}

	void UpdateLocales()
	{
		// Texts are re-read from localization keys on Show and on every locale change.
		_livesSendButton.text = "Send".Localize();
		_livesAskButton.text = "Ask".Localize();
		_fullText.text = "NoMoreLivesPopUpFullText".Localize();
		_popUpTitle.text = "NoMoreLivesPopUpTitle".Localize();
		_refillLivesLabel.text = "NoMoreLivesPopUpRefill".Localize();
		_freeLifeInText.text = "NoMoreLivesPopUpFreeLife".Localize();
	}
}
