/*
 * Drives the popup shown after a failed level, where the player may retry or leave. Show fills the
 * goals panel, sets analytics locations, takes one life unless the previous state was BuyBooster
 * or a hill-climb game is running, marks the last result as failed and plays the booster
 * animations one after another. Retry and CloseButton share InteractionBlocked and the button's
 * raycast flag, so only the first tap does anything. Retry reloads the level or sends the player
 * to the no-lives state, and closing returns to the hill-climb or main scene.
 */
using DG.Tweening;
using TelreVex.MagicBakery;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelRetryPopup : BehaviourPopUp
{
    [SerializeField] private GameObject _closeButton;
    [SerializeField] private List<Animator> _boosterAnimator;
    [SerializeField] private Image _imageButton = null;
    [SerializeField] private GoalsPanelUI _goalsPanelUI = null;
    [SerializeField] private GameObject _heartDestroyObject = null;
    /// <summary>
    /// Seconds the heart-break object stays visible; the same value is passed to the goals panel's
    /// life decrease.
    /// </summary>
    [SerializeField] private float _heartDestroyShowDelay = 0f;
    /// <summary>
    /// When false, the next Hide skips the close sound once and sets this back to true.
    /// </summary>
    private bool _playCloseSound = true;

    public override void Show()
    {
        // Turns taps back on after Retry or CloseButton turned them off when this popup was last
        // used.
        _imageButton.raycastTarget = true;
        _goalsPanelUI.Fill();
        CrownRushManager.Instance.RetryShown = true;

        if (!MatchManager.Instance.location.Equals(AnalyticsConstantEvents.Locations.QuickTip))
        {
            MatchManager.Instance.location = AnalyticsConstantEvents.Locations.PreStart;
        }
        FacebookManager.Instance.connectLocation = AnalyticsConstantEvents.Locations.Retry;
        // Retry is assigned last, so it is the location left set when Show returns.
        MatchManager.Instance.location = AnalyticsConstantEvents.Locations.Retry;
        EnabledPopUp();
        base.Show();
        // Returning from the booster shop or playing hill climb costs no life; in every other case
        // one life is removed and the heart animation runs.
        if (!StateManager.IsPreviousState(StateType.BuyBooster) && !HillClimbManager.IsHillClimbGame)
        {
            PlayerProgressManager.Instance.LivesChangeCountBy(-1, true);
            AnimateDecreaseLive();
        }
        PlayerProgressManager.Instance.progress.lastLevelResult.isLevelComplete = false;
        StartCoroutine(ShowBoosters());

        // The close button stays hidden while MatchManager blocks quitting during the first
        // levels.
        _closeButton.SetActive(!MatchManager.Instance.isBlockQuitForFirstLevels);
        CharacterPool.Instance.characterObject.PlayAnimation(CharacterAnim.LevelRetry);
    }

    public override void Hide()
    {
        InputListener.OnReturn -= OnReturnClick;
        if (_playCloseSound && NeedPlayCloseSound)
        {
            PlayCloseSound();
        }
        else
        {
            _playCloseSound = true;
        }
        
        // Picks how the popup leaves. With an appear animation, a coroutine waits and then
        // disables it. Otherwise it slides down by height over 0.6 s, by anchored position if it
        // has its own camera and by world position if not, and then calls DisabledPopUp.
        if (_appearAnimation != null)
        {
            if (gameObject.activeSelf)
            {
                StartCoroutine(WaitEndDisable());
            }
        }
        else if (isHaveOwnCamera == 1)
        {
            rectTransformPopUp.DOAnchorPos3D(new Vector3(0, -height, 0), 0.6f).OnComplete(DisabledPopUp);
        }
        else
        {
            transformPopUp.DOMove(new Vector3(0, -height, 0), 0.6f).OnComplete(DisabledPopUp);
        }
        _heartDestroyObject.SetActive(false);
    }

    public override void CloseButton()
    {
        if (InteractionBlocked)
        {
            return;
        }
        // Set before any work so a second tap on close or retry returns early.
        InteractionBlocked = true;
        _imageButton.raycastTarget = false;
        
        base.CloseButton();
        // Drops the power-ups chosen before the level, since the player is leaving it.
        MatchManager.Instance.ClearInitialPowerUps();
        if (HillClimbManager.IsHillClimbGame)
        {
            LoaderScene.Instance.LoadHillClimb();
        }
        else
        {
            LoaderScene.Instance.LoadMain();
        }
    }

    /// <summary>
    /// Does nothing while lives are unlimited. Otherwise, one second later, it tells the goals
    /// panel to show the lost life and shows the heart object, then hides it again after
    /// _heartDestroyShowDelay. With a delay of 0.8, the heart is visible from 1 s to 1.8 s. The
    /// Unity object checks stop the callbacks from touching objects destroyed during the wait.
    /// </summary>
    private void AnimateDecreaseLive()
    {
        if(PlayerProgressManager.Instance.IsUnlimitedLife)
        {
            return;
        }
        _heartDestroyObject.SetActive(false);
        DOVirtual.DelayedCall(1f, () =>
        {
            if (_goalsPanelUI && _heartDestroyObject)
            {
                _goalsPanelUI.DecreaseLive(_heartDestroyShowDelay);
                _heartDestroyObject.SetActive(true);
            }
            DOVirtual.DelayedCall(_heartDestroyShowDelay, () =>
            {
                if (_heartDestroyObject)
                {
                    _heartDestroyObject.SetActive(false);
                }
            });
        });
    }

    public void Retry()
    {
        if (InteractionBlocked)
        {
            return;
        }
        InteractionBlocked = true;
        _imageButton.raycastTarget = false;
        SoundManager.Instance.PlaySfxSound("gui_button_sound_v4");

        // Hill-climb games reload through HillClimbManager and skip all of the life checks below.
        if (HillClimbManager.IsHillClimbGame)
        {
            HillClimbManager.ReloadLevel();
        }
        else
        {
            CrownRushManager.Instance.CurrentLevel = 0;
            // Sends the player to the no-lives state only when there are no lives left and the
            // unlimited-life time is already in the past (UTC).
            if (PlayerProgressManager.Instance.LivesGetCurrentCount() == 0 && PlayerProgressManager.Instance.progress.unlimitedLifeTimeEnding < System.DateTime.UtcNow)
            {
                // The current state is saved in the shop's list of previous states before the
                // state changes.
                ShopManager.Instance.previosStates.Add(StateManager.Instance.CurrentState);
                StateManager.Instance.ChangeState(StateType.NoMoreLives);
                return;
            }
            // An infinity booster that is still running is reported as spent for this attempt.
            if(PlayerProgressManager.Instance.progress.infinityBooster.unlimitedBoosterEnding > System.DateTime.UtcNow)
            {
                AnalyticService.InfinityBoosterSpend(PlayerProgressManager.Instance.progress.infinityBooster.booster);
            }
            base.CloseButton();
            LoaderScene.Instance.LoadGame();
        }
    }

    /// <summary>
    /// Waits 0.1 s, then fires Appear on each booster 0.5 s apart. With three boosters they appear
    /// at 0.6, 1.1 and 1.6 s.
    /// </summary>
    private IEnumerator ShowBoosters()
    {
        yield return new WaitForSeconds(0.1f);
        foreach (Animator item in _boosterAnimator)
        {
            yield return new WaitForSeconds(0.5f);
            item.SetTrigger("Appear");
        }
    }
}
