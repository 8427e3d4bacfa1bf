/*
 * Pre-level booster toggle on the level start popup. OnEnable resets the marks and takes one of
 * three paths. The first is locked, which at the tutorial level also unlocks the booster and
 * grants three. The second is an active unlimited booster, which is preselected with a timer. The
 * third is normal, which shows the count and the current selection. A click toggles the booster id
 * in MatchManager's pre-level list and adjusts BoostsBeforeLvl in step, or opens the purchase flow
 * when none are owned. Closing either start popup resets the animation and blocks further clicks.
 */
using TelreVex.MagicBakery;
using HillClimb;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using DorbeRo.Match2;

public class ChooseBooster : BuyingItemBase, IPointerClickHandler
{
    [SerializeField] private GameObject _check;
    [SerializeField] private GameObject _infinity;
    [SerializeField] private TimeTextFormat _timer;
    [SerializeField] private HintTrigger _hintTrigger;
    /// <summary>
    /// Set true on each enable and false once a start popup closes.
    /// </summary>
    private bool _clickable;

    public static event Action OnBusterSelect;

    private void OnEnable()
    {
        _clickable = true;
        _check.SetActive(false);
        _infinity.SetActive(false);
        if (LockingItems())
        {
            // At the tutorial level a locked booster is opened and given 3, added to any existing
            // count. The UI is then refreshed in order: lock state, count text, selection marks.
            if (PlayerProgressManager.Instance.progress.currentLevel == GameManager.Instance.config.powerUpTutorial &&
                !PlayerProgressManager.Instance.progress.openElements.Contains(_boosterId))
            {
                PlayerProgressManager.Instance.progress.openElements.Add(_boosterId);
                if (PlayerProgressManager.Instance.progress.purchases.ContainsKey(_boosterId))
                {
                    PlayerProgressManager.Instance.progress.purchases[_boosterId] += 3;
                }
                else
                {
                    PlayerProgressManager.Instance.progress.purchases[_boosterId] = 3;
                }
                AnalyticService.BoosterAbilityBalance(_boosterId.ToString());
                LockingItems();
                SetCountTextSettings();
                IsSelected();
            }
        }

        else if (IsInfinityBoosterActive())
        {
            ChooseInfinityUsePowerUp();
        }

        else
        {
            SetCountTextSettings();
            IsSelected();
        }
        // Subscribed on every enable and removed in OnDisable, so handlers do not pile up across
        // re-enables.
        LevelStartPopup.OnClosePopUp += ResetAnimations;
        LevelStartPopup.OnClosePopUp += DisableClick;
        HillClimbLevelStartPopUp.OnClosePopUp += ResetAnimations;
        HillClimbLevelStartPopUp.OnClosePopUp += DisableClick;
    }

    private void OnDisable()
    {
        LevelStartPopup.OnClosePopUp -= ResetAnimations;
        LevelStartPopup.OnClosePopUp -= DisableClick;
        HillClimbLevelStartPopUp.OnClosePopUp -= ResetAnimations;
        HillClimbLevelStartPopUp.OnClosePopUp -= DisableClick;
    }

    private void ResetAnimations()
    {
        _animator.Play("Idle");
    }

    private void DisableClick()
    {
        _clickable = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks are ignored while an unlimited booster is active, after the popup has closed, or
        // while the buy screen is showing.
        if (IsInfinityBoosterActive() || !_clickable || StateManager.Instance.CurrentState.Equals(StateType.BuyBooster))
        {
            return;
        }
        
        if (_unlockState.activeSelf)
        {
            ChoosePowerUp();
        }

        else
        {
            // A locked booster shows a hint instead of toggling.
            _hintTrigger.SpawnHint(false, 2.5f, 0, HintType.Rectangle, true, true);
        }
    }

    /// <summary>
    /// Restores the selection marks after a re-enable. A check is shown only when some are owned
    /// and the id is already in the pre-level list. The infinity mark is always hidden here.
    /// </summary>
    private void IsSelected()
    {
        if (ItemsCount > 0)
        {
            if (MatchManager.Instance.InitialPowerUps[PowerUpTypes.PreLevelBooster].Any(x => x == _boosterId))
            {
                _counterObject.SetActive(false);
                _check.SetActive(true);
            }
            else
            {
                _counterObject.SetActive(true);
                _check.SetActive(false);
            }
        }
        else
        {
            _counterObject.SetActive(true);
            _check.SetActive(false);
        }
        _infinity.SetActive(false);
    }

    public void ChoosePowerUp()
    {
        // Raised for every accepted click, including one that leads to buying.
        if (OnBusterSelect != null)
        {
            OnBusterSelect();
        }
        SoundManager.Instance.PlaySfxSound("gui_button_sound_v4");
        if (ItemsCount > 0)
        {
            // An active counter means the booster is not selected. Selecting adds the id and
            // increments BoostsBeforeLvl, and deselecting reverses both. Only the bomb, line and
            // color bomb boosters have selection animations.
            if (_counterObject.activeInHierarchy)
            { 
                _counterObject.SetActive(false);
                _check.SetActive(true);
                _infinity.SetActive(false);
                MatchManager.Instance.InitialPowerUps[PowerUpTypes.PreLevelBooster].Add(_boosterId);
                MatchManager.Instance.LevelAttemptInfoMediator.BoostsBeforeLvl++;
                switch (_boosterId)
                {
                    case GeneralItemId.BombBooster:
                        _animator.Play("BombSelected");
                        break;
                    case GeneralItemId.LineBooster:
                        _animator.Play("RoketSelected");
                        break;
                    case GeneralItemId.ColorBombBooster:
                        _animator.Play("CompassSelected");
                        break;
                }
            }
            else
            {
                _counterObject.SetActive(true);
                _check.SetActive(false);
                _infinity.SetActive(false);
                MatchManager.Instance.InitialPowerUps[PowerUpTypes.PreLevelBooster].Remove(_boosterId);
                MatchManager.Instance.LevelAttemptInfoMediator.BoostsBeforeLvl--;
                _animator.Play("Idle");
            }
        }
        else
        {
            BuyBooster();
        }
    }

    private bool IsInfinityBoosterActive()
    {
        // Never active at or before the tutorial level. After it, active only while the stored
        // booster matches this id and its UTC end time is still in the future.
        if (PlayerProgressManager.Instance.progress.currentLevel <= GameManager.Instance.config.powerUpTutorial)
        {
            return false;
        }

        var boost = PlayerProgressManager.Instance.progress.infinityBooster;
        if (boost.booster.Equals(_boosterId) && boost.unlimitedBoosterEnding > DateTime.UtcNow)
            return true;
        return false;
    }

    private void ChooseInfinityUsePowerUp()
    {
        // Runs only while the counter is active. The id is added only if absent, so repeated
        // enables add no duplicates. The timer shows the remaining time.
        if (_counterObject.activeInHierarchy)
        {
            _counterObject.SetActive(false);
            _check.SetActive(true);
            _infinity.SetActive(true);
            if (MatchManager.Instance.InitialPowerUps[PowerUpTypes.PreLevelBooster].Any(x => x == _boosterId) == false)
            {
                MatchManager.Instance.InitialPowerUps[PowerUpTypes.PreLevelBooster].Add(_boosterId);
            }
            _timer.Display(PlayerProgressManager.Instance.progress.infinityBooster.unlimitedBoosterEnding - DateTime.UtcNow);
        }
    }
}
