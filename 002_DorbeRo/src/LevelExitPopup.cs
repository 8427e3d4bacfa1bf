/*
 * Runs the quit confirmation shown during a level. Show resets the click counter, hides the
 * warning hints and fills the goals panel, and the quit button goes through ExitGameScene. The
 * first quit press may only reveal warnings for the hill-climb, crown-rush or top-scores events,
 * so the player must press again to really quit. Quitting records analytics, clears starting
 * power-ups and saves the failed attempt. It then moves to the quick-tip screen, to a hill-climb
 * loss, or to the level retry state.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ExtensionMethods;
using TelreVex.MagicBakery;
using Localization;
using UnityEngine;

public class LevelExitPopup : BehaviourPopUp
{
    /// <summary>
    /// Length in seconds of the bounce-scale animation that opens each hint panel.
    /// </summary>
    private const float CautionPanelOpenTransitionDurationInSec = 0.3f;

    private bool _firstClicked;
    [SerializeField]
    private GoalsPanelUI _goalsPanelUI;
    [SerializeField]
    private TMPro.TextMeshProUGUI _popUpMessage;
    [SerializeField]
    private TMPro.TextMeshProUGUI _buttonQuit;
    [SerializeField]
    private TMPro.TextMeshProUGUI _buttonPlayOn;
    [SerializeField]
    private TMPro.TextMeshProUGUI _quitHint;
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

    /// <summary>
    /// Counts quit presses since Show; together with the hint check it decides whether a press only
    /// shows hints, performs the quit, or is ignored.
    /// </summary>
    private int _numOfClicks;

    public void ExitGameScene()
    {
        // The quit path below sets this flag before doing its work, so presses after that return
        // here.
        if (InteractionBlocked)
            return;

        if (_numOfClicks == 0)
        {
            bool hintsEnabled = false;
            // The hill-climb hint excludes the other two; the crown-rush and top-scores hints can
            // both appear on the same press.
            if (EnableHillClimbHint)
            {
                StartCoroutine(ShowHillClimbHint());
                hintsEnabled = true;
            }
            else
            {
                if (EnableCrownRushHint)
                {
                    StartCoroutine(ShowCrownRushHint());
                    hintsEnabled = true;
                }

                if (EnableTopScoresHint)
                {
                    StartCoroutine(ShowTopScoresHint());
                    hintsEnabled = true;
                }
            }

            _numOfClicks++;

            if(hintsEnabled)
                return;
        }

        // Trace: with hints, press one shows them and leaves the count at 1, press two passes 1 >=
        // 2 as false and quits (count 2), and press three is ignored; without hints, press one
        // raises the count to 1, passes this check and quits at once.
        if (_numOfClicks++ >= 2)
            return;

        InteractionBlocked = true;
        SoundManager.Instance.PlaySfxSound("gui_button_sound_v4");
        PlayerProgressManager.Instance.progress.noMoreLivesShowForLevelSequence = 0;
        if (MatchManager.Instance.playModeWidget.GetCurrentPlayMode.Equals(PlayMode.HillClimb))
        {
            AnalyticService.LevelDeparturesHC();
            AnalyticService.LevelEndHC(AnalyticsConstantEvents.LevelEndResult.Quit);
        }
        else
        {
            AnalyticService.LevelDepartures();
            AnalyticService.LevelEnd(AnalyticsConstantEvents.LevelEndResult.Quit);
            AnalyticService.LevelFail();
        }

        AnalyticService.LevelAtempt();
        MatchManager.Instance.ClearInitialPowerUps();
        PlayerProgressManager.Instance.SaveFailedLevel();
        // Runs only while the failed-level record has no booster use yet: any booster used this
        // attempt with a positive count marks it, and the quick-tip check runs right after, even
        // on the attempt that just set the mark.
        if (!PlayerProgressManager.Instance.progress.failLev.isUsedBooster)
        {
            foreach (KeyValuePair<GeneralItemId, int> booster in MatchManager.Instance.UsedBoosters)
            {
                if (booster.Value > 0)
                {
                    PlayerProgressManager.Instance.progress.failLev.isUsedBooster = true;
                    break;
                }
            }
            // A quick tip is shown once per failed-level record, only in normal play, after at
            // least maxFailedCountForTutorial failures and when some elements are open; it
            // replaces the retry or hill-climb exit.
            if (PlayerProgressManager.Instance.progress.failLev.count >= GameManager.Instance.config.maxFailedCountForTutorial
                && !PlayerProgressManager.Instance.progress.failLev.isQuickTipShow
                && PlayerProgressManager.Instance.progress.openElements.Count > 0
                && MatchManager.Instance.playModeWidget.GetCurrentPlayMode == PlayMode.Normal) //QUICK_TIPS
            {
                PlayerProgressManager.Instance.progress.failLev.isQuickTipShow = true;
                StateManager.Instance.ChangeState(StateType.QuickTip);
                return;
            }
        }


        //HILL_CLIMB
        if (HillClimbManager.IsHillClimbGame)
        {
            // A hill-climb quit counts as a loss and closes this popup instead of going to the
            // retry state.
            HillClimbManager.LoseLevel();
            CloseButton();
        }
        else
        {
            StateManager.Instance.ChangeState(StateType.LevelRetry);
        }
    }

    private void UpdateLocales()
    {
        _popUpMessage.text = "LevelExitPopUpMessage".Localize();
        _buttonQuit.text = "LevelExitPopUpButtonQuit".Localize();
        _buttonPlayOn.text = "LevelExitPopUpButtonPlayOn".Localize();
        _quitHint.text = "LevelExitPopUpTip".Localize();
        _crownRushHintLabel.text = "NotGiveUp".Localize(LocalesCategory.Hint);
        _topScoresLabel.text = "TopScoresLose".Localize(LocalesCategory.Hint);
        _hillClimbHintLabel.text = "HillClimbQuitWarning".Localize();
    }

    /// <summary>
    /// The crown-rush warning applies when crown rush is enabled, its CurrentLevel is above 0 and
    /// its RetryShown flag is false.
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
    /// Declared as coroutines but finish in their first step; the scale tween from zero keeps
    /// running on its own.
    /// </summary>
    private IEnumerator ShowCrownRushHint()
    {
        _crownRushHint.SetActive(true);
        _crownRushHint.transform.localScale = Vector3.zero;
        _crownRushHint.transform.DOScale(Vector3.one, CautionPanelOpenTransitionDurationInSec).SetEase(Ease.OutBounce);
        yield break;
    }

    private IEnumerator ShowTopScoresHint()
    {
        _topScoresHint.SetActive(true);
        _topScoresHint.transform.localScale = Vector3.zero;
        _topScoresHint.transform.DOScale(Vector3.one, CautionPanelOpenTransitionDurationInSec).SetEase(Ease.OutBounce);
        yield break;
    }

    private IEnumerator ShowHillClimbHint()
    {
        _hillClimbHint.SetActive(true);
        _hillClimbHint.transform.localScale = Vector3.zero;
        _hillClimbHint.transform.DOScale(Vector3.one, CautionPanelOpenTransitionDurationInSec).SetEase(Ease.OutBounce);
        yield break;
    }

    /// <summary>
    /// Resets per-opening state (click counter, hidden hints, goals panel) before the base show.
    /// </summary>
    public override void Show()
    {
        _numOfClicks = 0;

        CharacterPool.Instance.characterObject.PlayAnimation(CharacterAnim.Sad);
        SoundManager.Instance.PlaySfxSound("level_lose");
        _crownRushHint.SetActive(false);
        _topScoresHint.SetActive(false);
        _hillClimbHint.SetActive(false);
        _firstClicked = false;
        _goalsPanelUI.Fill();
        UpdateLocales();
        EnabledPopUp();
        base.Show();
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

    public override void CloseButton()
    {
        SoundManager.Instance.PlaySfxSound("gui_button_sound_v4");
        base.CloseButton();
    }
}
