/*
 * Shows a pop-up that pages through treasure chests two at a time, listing each chest's prizes and
 * showing whether the focused chest is already opened. A caller sets the starting chest through
 * the static setter before the pop-up is enabled. Enabling copies that value into the current
 * level, subscribes to the countdown and locale events, and draws the view. Next and previous
 * clicks step the level between one and the model's maximum, then redraw with a direction that
 * decides which two chests appear and which slide animation plays. Continue either shows the
 * out-of-lives window or queues a move to the level start screen.
 */
using TelreVex.MagicBakery;
using ExtensionMethods;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TreasureChestPopUp : BehaviourPopUp
{
    [SerializeField] private Image _chestImage;
    [SerializeField] private Image _chestImage2;
    [SerializeField] private Image _checkmark;

    [SerializeField] private Image _nextButtonImage;
    [SerializeField] private Image _previousButtonImage;

    [SerializeField] private TextMeshProUGUI _caption;
    [SerializeField] private TextMeshProUGUI _chestNumber;
    [SerializeField] private TextMeshProUGUI _popUpTitle;
    [SerializeField] private TextMeshProUGUI _buttonText;

    [SerializeField] private TimeTextFormat _timerText;
    [SerializeField] private GameObject _timerPanel;

    [SerializeField] private GameObject _prizesConteiner;
    [SerializeField] private GameObject _prizesConteiner2;
    [SerializeField] private TreasureChestPrizeItem _prizeItem;
    [SerializeField] private Animator _chestImageAnimator;
    
    /// <summary>
    /// Chest currently in focus; the click handlers keep it between 1 and the model's MaxLevel.
    /// </summary>
    private int _currentLevel;
    /// <summary>
    /// Because this is static, the value set before opening is shared by every instance and stays
    /// until it is set again; OnEnable reads it each time the pop-up becomes active.
    /// </summary>
    private static int _tuppedChestNumber;

    public override void Show()
    {
        EnabledPopUp();
        base.Show();
    }

    public static void SetTuppedChest(int number)
    {
        _tuppedChestNumber = number;
    }

    /// <summary>
    /// Each subscription here is removed in OnDisable, so a hidden pop-up gets no timer or locale
    /// callbacks. Direction 0 draws the starting pair without a slide animation.
    /// </summary>
    private void OnEnable()
    {
        TreasureChestController.TCTimeChange += OnTCTimeChange;
        Localization.LocaleManager.Instance.OnLocaleChangedEvent += UpdateLocales;

        _currentLevel = _tuppedChestNumber;
        UpdateButtonsColor();
        UpdateView(0);
    }

    private void OnDisable()
    {
        TreasureChestController.TCTimeChange -= OnTCTimeChange;
        Localization.LocaleManager.Instance.OnLocaleChangedEvent -= UpdateLocales;
    }

    private void OnTCTimeChange(int sec)
    {
        // The controller reports seconds remaining, and converting them to a TimeSpan lets the
        // formatter split them into units; for example, 3725 seconds becomes one hour, two minutes
        // and five seconds.
        _timerText.Display(TimeSpan.FromSeconds(sec));
    }

    public void NextChestClick()
    {
        int tempLevel = _currentLevel + 1;
        // Clamping turns the step into a no-op at the last chest: with MaxLevel 5 and level 5, the
        // value 6 clamps back to 5, the inequality check fails, and nothing is redrawn.
        tempLevel = Mathf.Clamp(tempLevel, 1, TreasureChestModel.Instance.MaxLevel);
        if (tempLevel != _currentLevel)
        {
            _currentLevel = tempLevel;
            UpdateButtonsColor();
            UpdateView(1);
        }
    }

    public void PreviousChestClick()
    {
        int tempLevel = _currentLevel - 1;
        // The same applies at the first chest: level 1 minus one clamps back to 1, so nothing is
        // redrawn.
        tempLevel = Mathf.Clamp(tempLevel, 1, TreasureChestModel.Instance.MaxLevel);
        if (tempLevel != _currentLevel)
        {
            _currentLevel = tempLevel;
            UpdateButtonsColor();
            UpdateView(-1);
        }
    }

    private void UpdateButtonsColor()
    {
        // Each arrow turns grey when it cannot move further and white otherwise, using the same
        // bounds as the clamps in the click handlers.
        _previousButtonImage.color = _currentLevel == 1 ? new Color32(100, 100, 100, 255) : new Color32(255, 255, 255, 255);

        _nextButtonImage.color = _currentLevel == TreasureChestModel.Instance.MaxLevel ? new Color32(100, 100, 100, 255) : new Color32(255, 255, 255, 255);
    }

    public void ContinueClick()
    {
        // CloseButton is called before either branch, so it runs whether or not the player has
        // lives left.
        CloseButton();

        // With zero lives, the level start is queued only if the unlimited lives timer is live;
        // otherwise the player is sent to the no-more-lives window instead.
        if (PlayerProgressManager.Instance.progress.lifesCount == 0 && !MagicBakery.TimeManagement.UnlimitedLivesTimer.Instance.IsLive)
        {
            ClanSystem.CSClanManager.Instance.OpenWindowNoMoreLives();
            return;
        }

        PostponedPopUpManager.PopUpItem item = new PostponedPopUpManager.PopUpItem(EPopUpPriority.LevelStart);

        // The condition and the action are lambdas, so the state and tutorial checks are read
        // whenever the queue evaluates them, not at the moment of the click.
        item.SetCondition(() =>
        {
            return StateManager.Instance.CurrentState == StateType.TPScreen && !TutorialMetaGame.IsAnyTutorialActive;
        });

        item.SetAction(() =>
        {
            StateManager.Instance.ChangeState(StateType.LevelStart);
        });

        StateManager.Instance.PostponedPopUp.Add(item);
    }

    /// <summary>
    /// Rebuilds both prize lists and both chest images around the current level. Direction 1 puts
    /// the current chest in the right slot with the previous chest on the left; -1 and 0 put it in
    /// the left slot with the next chest on the right. With five chests, clicking Next from 3 shows
    /// chests 3 and 4 with 4 in focus, and clicking Previous from 4 also shows 3 and 4 but with 3
    /// in focus.
    /// </summary>
    private void UpdateView(int direction = 1)
    {
        // Unity's Destroy takes effect at the end of the frame, so the old prize items are still
        // children while the new ones are being added.
        foreach (Transform child in _prizesConteiner.transform)
        {
            Destroy(child.gameObject);
        }

        foreach (Transform child in _prizesConteiner2.transform)
        {
            Destroy(child.gameObject);
        }

        List<DorbeRo.Match2.RewardItem> r1, r2;

        if (direction == 1)
        {
            r1 = TreasureChestModel.Instance.GetRewardByChestNumber(_currentLevel - 1);
            r2 = TreasureChestModel.Instance.GetRewardByChestNumber(_currentLevel);
            // Each slot uses open or closed art depending on whether its own chest was opened.
            if (TreasureChestModel.Instance.WasChestOpened(_currentLevel))
            {
                _chestImage.sprite = TreasureChestModel.Instance.WasChestOpened(_currentLevel - 1) ? TreasureChestModel.Instance.Art.chests.Find(c => c.ID == _currentLevel - 1).open : TreasureChestModel.Instance.Art.chests.Find(c => c.ID == _currentLevel - 1).close;
                _chestImage2.sprite = TreasureChestModel.Instance.Art.chests.Find(c => c.ID == _currentLevel).open;
            }
            else
            {
                _chestImage.sprite = TreasureChestModel.Instance.WasChestOpened(_currentLevel - 1) ? TreasureChestModel.Instance.Art.chests.Find(c => c.ID == _currentLevel - 1).open : TreasureChestModel.Instance.Art.chests.Find(c => c.ID == _currentLevel - 1).close;
                _chestImage2.sprite = TreasureChestModel.Instance.Art.chests.Find(c => c.ID == _currentLevel).close;
            }

            _chestImageAnimator.Play("ChangeChestSpriteRight", 0, 0f);
        }
        else 
        {
            if (TreasureChestModel.Instance.WasChestOpened(_currentLevel))
            {
                _chestImage.sprite = TreasureChestModel.Instance.Art.chests.Find(c => c.ID == _currentLevel).open;
                _chestImage2.sprite = _currentLevel < TreasureChestModel.Instance.MaxLevel && TreasureChestModel.Instance.WasChestOpened(_currentLevel + 1) ? TreasureChestModel.Instance.Art.chests.Find(c => c.ID == _currentLevel + 1).open : TreasureChestModel.Instance.Art.chests.Find(c => c.ID == _currentLevel + 1).close;
            }
            else
            {
                _chestImage.sprite = TreasureChestModel.Instance.Art.chests.Find(c => c.ID == _currentLevel).close;
                _chestImage2.sprite = _currentLevel < TreasureChestModel.Instance.MaxLevel && TreasureChestModel.Instance.WasChestOpened(_currentLevel + 1) ? TreasureChestModel.Instance.Art.chests.Find(c => c.ID == _currentLevel + 1).open : TreasureChestModel.Instance.Art.chests.Find(c => c.ID == _currentLevel + 1).close;
            }

            // Opening the pop-up passes 0, which uses this branch's layout but skips the slide
            // animation.
            if (direction != 0)
                _chestImageAnimator.Play("ChangeChestSpriteLeft", 0, 0f);
            r1 = TreasureChestModel.Instance.GetRewardByChestNumber(_currentLevel);
            // At the last chest there is no next chest, so the right list repeats the current
            // chest's rewards.
            r2 = _currentLevel < TreasureChestModel.Instance.MaxLevel ? TreasureChestModel.Instance.GetRewardByChestNumber(_currentLevel + 1)
                                                                      : TreasureChestModel.Instance.GetRewardByChestNumber(_currentLevel);
        }

        foreach (var item in r1)
        {
            var chestPrize = Instantiate(_prizeItem).GetComponent<TreasureChestPrizeItem>();
            // SetParent keeps the world transform by default, which can change the local scale, so
            // the scale is reset to one right after reparenting.
            chestPrize.transform.SetParent(_prizesConteiner.transform);
            chestPrize.transform.localScale = Vector3.one;

            chestPrize.Initialize(item.id, item.quantity);
        }

        foreach (var item in r2)
        {
            var chestPrize = Instantiate(_prizeItem).GetComponent<TreasureChestPrizeItem>();
            chestPrize.transform.SetParent(_prizesConteiner2.transform);
            chestPrize.transform.localScale = Vector3.one;

            chestPrize.Initialize(item.id, item.quantity);
        }

        // The checkmark and the timer are mutually exclusive and follow only the focused chest,
        // not the other slot.
        if (TreasureChestModel.Instance.WasChestOpened(_currentLevel))
        {
            _checkmark.gameObject.SetActive(true);
            _timerPanel.SetActive(false);
        }
        else
        {
            _checkmark.gameObject.SetActive(false);
            _timerPanel.SetActive(true);
        }
                
        // For example, level 2 with five chests reads " Chest 2 of 5".
        _chestNumber.text = " Chest " + _currentLevel + " of " + TreasureChestModel.Instance.MaxLevel;

        // UpdateLocales also runs from the locale change event, so the texts that depend on the
        // current chest refresh both after navigation and after a language switch.
        UpdateLocales();
    }

    private void UpdateLocales()
    {
        _buttonText.text = "Continue".Localize();
        _popUpTitle.text = "TreasureChestPopUpTitle".Localize();

        if (TreasureChestModel.Instance.WasChestOpened(_currentLevel))
        {            
            _caption.text = "TreasureChestPopUpCongratulations".Localize();
        }
        else
        {
            // An unopened chest's caption names the level to beat: with a start level of 20 and a
            // levelsDelta of 5, the caption names level 24.
            TCLevel level = TreasureChestModel.Instance.GetTreasureChestLevels().Find(x => x.ID == _currentLevel);
            int levelNumber = GeneralPlayerPrefs.treasureChestStartLevel + level.levelsDelta - 1;

            _caption.text = "TreasureChestPopUpBeatLevel".Localize().Replace("{levelNumber}", levelNumber.ToString());
        }
        
    }

}
