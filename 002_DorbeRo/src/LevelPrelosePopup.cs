/*
 * Drives the out-of-moves window. Show counts the appearance, sends analytics, fills the goals
 * panel and the price of extra moves, fades the music out and raises OnPreLooseShow. BuyMoves buys
 * the extra-moves item and closes the window so play continues, or opens the bank when the item
 * cannot be bought. Like the level exit popup, the close button may first only reveal event
 * warnings. It then fails the level through SetLooseLevel, which records the failure and picks the
 * next state: quick tip, hill-climb loss, no more lives or retry.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ExtensionMethods;
using TelreVex.MagicBakery;
using Localization;
using UnityEngine;

public class LevelPrelosePopup : BehaviourPopUp
{
    [SerializeField]
    private TMPro.TextMeshProUGUI _priceText;
    [SerializeField]
    private TMPro.TextMeshProUGUI _popUpTitle;
    [SerializeField]
    private TMPro.TextMeshProUGUI _popUpMessage;
    [SerializeField]
    private TMPro.TextMeshProUGUI _buttonMessage;
    [SerializeField]
    private TMPro.TextMeshProUGUI _crownRushHintLabel;
    [SerializeField]
    private TMPro.TextMeshProUGUI _topScoresLabel;
    [SerializeField]
    private TMPro.TextMeshProUGUI _hillClimbHintLabel;
    [SerializeField]
    private GameObject _crownRushHint;
    [SerializeField]
    private GameObject _topScoresHint;
    [SerializeField]
    private GameObject _hillClimbHint;
    [SerializeField]
    private GoalsPanelUI _goalsPanelUI;
    [SerializeField]
    private float _hintsVisibilityDuration = 5f;

    private int _numOfClicks;

    /// <summary>
    /// Has no default handler, so Show checks it for null before raising it.
    /// </summary>
    public static event System.Action OnPreLooseShow;

    public override void Show()
    {
        _numOfClicks = 0;

        // Counts prelose appearances in a row; SetLooseLevel resets it to 0, and so does the level
        // exit popup's quit.
        PlayerProgressManager.Instance.progress.noMoreLivesShowForLevelSequence++;

        if (MatchManager.Instance.playModeWidget.GetCurrentPlayMode.Equals(PlayMode.HillClimb))
        {
            // In hill climb the out-of-moves analytics event is sent only while the hill-climb
            // reward has not been taken.
            if (!PlayerProgressManager.Instance.progress.hcProgress.hcRewardGot)
                AnalyticService.HCOutOfMovesWindowOpen();
        }
        else
            AnalyticService.OutOfMovesPopUpOpen();

        _goalsPanelUI.Fill();
        _goalsPanelUI.SetLevelNumberCaption("LevelPreLosePopUpTitle".Localize());
        _crownRushHint.SetActive(false);
        _topScoresHint.SetActive(false);
        _hillClimbHint.SetActive(false);
        MatchManager.Instance.location = AnalyticsConstantEvents.Locations.PreLoose;
        // Item index 8 is also passed to ItemPrice in BuyMoves for the analytics price.
        var price = ShopManager.Instance.GetPrice(8);
        _priceText.text = Helper.GameMoneyToString(price);
        SoundManager.Instance.PlaySfxSound("lvl_prefail_music");
        UpdateLocales();
        EnabledPopUp();
        base.Show();
        if (OnPreLooseShow != null)
            OnPreLooseShow();
        // Music fades out here and back in through Hide.
        SoundManager.Instance.FadeMusic(false);
        PlayerProgressManager.Instance.AddBankTransactionLocation(AnalyticsConstantEvents.BankTransactionLocations.NoMoreMoves);
        CharacterPool.Instance.characterObject.PlayAnimation(CharacterAnim.LevelPrelose);
    }

    public override void Hide()
    {
        SoundManager.Instance.FadeMusic(true);
        base.Hide();
    }

    /// <summary>
    /// Overrides the close to fail the level rather than just closing; BuyMoves uses
    /// base.CloseButton to close without failing.
    /// </summary>
    public override void CloseButton()
    {
        if (_numOfClicks == 0)
        {
            bool hintsEnabled = false;
            if (EnableHillClimbHint)
            {
                // One LevelPreloseEvent is raised for each hint shown, so two are raised when both
                // the crown-rush and top-scores hints appear.
                EventBus.Raise(new Events.LevelPreloseEvent(MatchManager.Instance.getLevel));

                StartCoroutine(ShowHillClimbHint());
                hintsEnabled = true;
            }
            else
            {
                if (EnableCrownRushHint)
                {
                    EventBus.Raise(new Events.LevelPreloseEvent(MatchManager.Instance.getLevel));

                    StartCoroutine(ShowCrownRushHint());
                    hintsEnabled = true;
                }

                if (EnableTopScoresHint)
                {
                    EventBus.Raise(new Events.LevelPreloseEvent(MatchManager.Instance.getLevel));

                    StartCoroutine(ShowTopScoresHint());
                    hintsEnabled = true;
                }
            }

            _numOfClicks++;

            if(hintsEnabled)
                return;
        }
        // Same press gating as on the exit popup: with hints, the second press fails the level;
        // without hints, the first one does; later presses are ignored.
        if (_numOfClicks++ >= 2)
            return;
        // With crown rush active outside hill climb, the backpack loss is started first and the
        // failure runs 1.2 s later through DOVirtual.
        if (GeneralPlayerPrefs.crEnabled && CrownRushManager.Instance.CurrentLevel > 0
            && !HillClimbManager.IsHillClimbGame)
        {
            CrownRushManager.Instance.SetBackPackLoose();
            DOVirtual.DelayedCall(1.2f, SetLooseLevel);
        }
        else
        {
            SetLooseLevel();
        }
    }

    private void OnEnable()
    {
        LocaleManager.Instance.OnLocaleChangedEvent += UpdateLocales;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        LocaleManager.Instance.OnLocaleChangedEvent -= UpdateLocales;
    }

    private void UpdateLocales()
    {
        _popUpTitle.text = "LevelPreLosePopUpTitle".Localize();
        _popUpMessage.text = "LevelPreLosePopUpMessage".Localize();
        _buttonMessage.text = "LevelPreLosePopUpButtonMessage".Localize();
        _crownRushHintLabel.text = "NotGiveUp".Localize(LocalesCategory.Hint);
        _topScoresLabel.text = "TopScoresLose".Localize(LocalesCategory.Hint);
        _hillClimbHintLabel.text = "HillClimbLoseWarning".Localize();
    }

    /// <summary>
    /// Records a failed attempt and chooses where play goes next; the order matters because the
    /// quick-tip branch returns early.
    /// </summary>
    private void SetLooseLevel()
    {
        MatchManager.Instance.ClearInitialPowerUps();
        PlayerProgressManager.Instance.progress.noMoreLivesShowForLevelSequence = 0;
        MatchManager.Instance.LevelAttemptInfoMediator.Completed = false;

        if (MatchManager.Instance.playModeWidget.GetCurrentPlayMode.Equals(PlayMode.HillClimb))
            AnalyticService.LevelEndHC(AnalyticsConstantEvents.LevelEndResult.Fail);
        else
        {
            AnalyticService.LevelEnd(AnalyticsConstantEvents.LevelEndResult.Fail);
            AnalyticService.EndProgressionEvent(false);
            AnalyticService.LevelFail();
        }

        PlayerProgressManager.Instance.SaveFailedLevel();

        PlayerProgress progress = PlayerProgressManager.Instance.progress;

        // As on the exit popup, the booster scan can set isUsedBooster, and the quick-tip check
        // still runs on that same call.
        if (!progress.failLev.isUsedBooster)
        {
            foreach (KeyValuePair<GeneralItemId, int> booster in MatchManager.Instance.UsedBoosters)
            {
                if (booster.Value > 0)
                {
                    progress.failLev.isUsedBooster = true;
                    break;
                }
            }
            if (progress.failLev.count >= GameManager.Instance.config.maxFailedCountForTutorial
                && !progress.failLev.isQuickTipShow
                && progress.openElements.Count > 0
                && MatchManager.Instance.playModeWidget.GetCurrentPlayMode == PlayMode.Normal) //QUICK_TIPS
            {
                progress.failLev.isQuickTipShow = true;
                StateManager.Instance.ChangeState(StateType.QuickTip);
                // Returning here also skips the LevelAtempt analytics call at the end of this
                // method.
                return;
            }
        }

        if (HillClimbManager.IsHillClimbGame)
        {
            HillClimbManager.LoseLevel();
            StateManager.Instance.ChangeState(StateType.none);
        }
        else if (progress.lifesCount == 1)
        {
            PlayerProgressManager.Instance.LivesChangeCountBy(-1);
            StateManager.Instance.ChangeState(StateType.NoMoreLives);
        }
        else
        {
            StateManager.Instance.ChangeState(StateType.LevelRetry);
        }

        AnalyticService.LevelAtempt();
    }

    /// <summary>
    /// Same crown-rush condition as on the exit popup; the close path above checks crown rush
    /// enabled and level above 0 but not RetryShown.
    /// </summary>
    private bool EnableCrownRushHint => GeneralPlayerPrefs.crEnabled && CrownRushManager.Instance.CurrentLevel > 0 && !CrownRushManager.Instance.RetryShown;
    private bool EnableTopScoresHint
    {
        get
        {
            return Game.Instance.TopScoresController.IsInit && DependencyInjector.Resolve<TopScores.ITopScoresModel>().IsEventAvailable.Value;
        }
    }

    private bool EnableHillClimbHint => HillClimbManager.IsHillClimbGame;

    /// <summary>
    /// Each returns in its first step; the 0.3 s bounce-scale tween started here keeps playing.
    /// </summary>
    private IEnumerator ShowCrownRushHint()
    {
        _crownRushHint.SetActive(true);
        _crownRushHint.transform.localScale = Vector3.zero;
        _crownRushHint.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBounce);
        yield break;
    }

    private IEnumerator ShowTopScoresHint()
    {
        _topScoresHint.SetActive(true);
        _topScoresHint.transform.localScale = Vector3.zero;
        _topScoresHint.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBounce);
        yield break;
    }

    private IEnumerator ShowHillClimbHint()
    {
        _hillClimbHint.SetActive(true);
        _hillClimbHint.transform.localScale = Vector3.zero;
        _hillClimbHint.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBounce);
        yield break;
    }

    public void BuyMoves()
    {
        SoundManager.Instance.PlaySfxSound("gui_button_sound_v4");
        // Buying is allowed only while the state machine is in LevelPrelose; presses in any other
        // state do nothing beyond the click sound.
        if (StateManager.Instance.CurrentState == StateType.LevelPrelose)
        {
            ShopManager.Instance.idCurrentBooster = GeneralItemId.steps5;
            var isPossible = PurchasesController.Instance.IsCanBuyItem((int) ShopManager.Instance.idCurrentBooster);
            if (isPossible)
            {
                PurchasesController.Instance.BuyItem((int) ShopManager.Instance.idCurrentBooster);
                AnalyticService.ExtraMoves(PurchasesController.Instance.ItemPrice(8));
                // Counts the extra-moves purchase on the attempt record.
                MatchManager.Instance.LevelAttemptInfoMediator.AddSteps++;
                base.CloseButton();
                ShopManager.Instance.idCurrentBooster = GeneralItemId.None;
            }
            else
            {
                // When the item can't be bought, the current state is stored in previosStates and
                // the bank opens, with idCurrentBooster left at steps5.
                ShopManager.Instance.previosStates.Add(StateManager.Instance.CurrentState);
                StateManager.Instance.ChangeState(StateType.Bank);
            }
        }
    }
}
