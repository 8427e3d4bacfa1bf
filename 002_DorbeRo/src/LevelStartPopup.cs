/*
 * Runs the pre-level popup. Show fills the goals, shows the stars already earned on the selected
 * level, plays the booster animations one after another, raises PopUpShowen, and hides the close
 * button only on level 1 inside the Game scene. StartLevel works only when the popup is fully
 * shown, no tutorial is active, interaction is not blocked and the state is LevelStart. It sets
 * _startLevel and closes, and DisabledPopUp later reads that flag to load the game scene.
 * CloseButtonClick instead resets the selected level and clears the chosen power-ups.
 */
using DG.Tweening;
using TelreVex.MagicBakery;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelStartPopup : BehaviourPopUp
{
    /// <summary>
    /// Both events start with an empty delegate, so they can be raised without a null check.
    /// </summary>
    public static event Action PopUpShowen = () => { };
    public static event Action OnClosePopUp = () => { };
    [SerializeField] private GameObject _goalsGrid;
    [SerializeField] private GameObject _closeButton;
    [SerializeField] private List<Animator> _boosterAnimator = null;
    [SerializeField] private GameObject[] _oscars;

    [SerializeField] private GoalsPanelUI _goalsPanelUI = null;
    [SerializeField] private GameObject[] _stars;
    /// <summary>
    /// Set by StartLevel and read in DisabledPopUp to decide whether to load the game.
    /// </summary>
    private bool _startLevel;
    /// <summary>
    /// Cleared after the game starts loading, so the next Hide skips the close sound once.
    /// </summary>
    private bool _playCloseSound = true;

    public override void Show()
    {
        _goalsGrid.gameObject.SetActive(false);
        FacebookManager.Instance.connectLocation = AnalyticsConstantEvents.Locations.PreStart;
        MatchManager.Instance.location = AnalyticsConstantEvents.Locations.PreStart;
        _goalsPanelUI.Fill();
        ShowStars();
        EnabledPopUp();
        base.Show();
        StartCoroutine(ShowBoosters());
        PopUpShowen();
        _goalsGrid.gameObject.SetActive(true);
        CheckCrownRushIcon();

        if (PlayerProgressManager.Instance.progress.currentLevel == 1
            && LoaderScene.Instance.CurrentSceneName.Equals("Game"))
        {
            _closeButton.SetActive(false);
        }
        else
        {
            _closeButton.SetActive(true);
        }

        CharacterPool.Instance.characterObject.PlayAnimation(CharacterAnim.LevelStart);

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
    }

    public void StartLevel()
    {
        if (!IsFullShowed)
        {
            return;
        }
        if (TutorialMetaGame.IsAnyTutorialActive)
        {
            return;
        }
        if (InteractionBlocked)
        {
            return;
        }
        if (StateManager.Instance.CurrentState != StateType.LevelStart)
        {
            return;
        }

        InteractionBlocked = true;
        LoaderScene.Instance.LevelStarts = true;
        _startLevel = true;
        SoundManager.Instance.PlaySfxSound("gui_button_sound_v4");
        // The tutorial analytics id uses currentLevel + 1.
        AnalyticService.TutorialState(GameManager.Instance.analyticTutorial.GetSendId(GameManager.Instance.analyticTutorial.sendStartLevelPlayTap, PlayerProgressManager.Instance.progress.currentLevel + 1));
        OnClosePopUp();
        if (PlayerProgressManager.Instance.progress.infinityBooster.unlimitedBoosterEnding > DateTime.UtcNow)
        {
            AnalyticService.InfinityBoosterSpend(PlayerProgressManager.Instance.progress.infinityBooster.booster);
        }
        // Once the popup has finished disabling, DisabledPopUp sees _startLevel and loads the
        // game.
        CloseButton();
    }

    public void CloseButtonClick()
    {
        if (!IsFullShowed)
        {
            return;
        }
        PlayerProgressManager.Instance.ResetSelectedLevel();
        MatchManager.Instance.ClearInitialPowerUps();

        OnClosePopUp();
        CloseButton();
    }

    protected override void DisabledPopUp()
    {
        base.DisabledPopUp();
        if (_startLevel)
        {
            // The flag is cleared before the nested call below, so that call runs only the base
            // step and does not load the game again.
            _startLevel = false;
            DisabledPopUp();
            _playCloseSound = false;
            LoaderScene.Instance.LoadGame();
        }
    }

    private void CheckCrownRushIcon()
    {
    }

    private IEnumerator ShowBoosters()
    {
        yield return new WaitForSeconds(0.1f);
        foreach (Animator item in _boosterAnimator)
        {
            yield return new WaitForSeconds(0.5f);
            item.SetTrigger("Appear");
        }
    }

    /// <summary>
    /// Looks up the selected level in the selected episode's save data. A level with no saved item
    /// shows zero stars.
    /// </summary>
    private void ShowStars()
    {
        PlayerProgress progress = PlayerProgressManager.Instance.progress;
        EpisodeSaveData episodeData = PlayerProgressManager.Instance.GetEpisodeSaveData(progress.selectedEpisodeNumber);
        LevelItem levelItem = episodeData.GetLevelItem(progress.lastLevelResult.selectedLevel);

        if (levelItem == null)
        {
            TurnOnStars(0);
            return;
        }

        TurnOnStars(levelItem.stars);
    }

    /// <summary>
    /// Clamps the count to 0..3 and turns on that many of the first three stars. 5 turns on all
    /// three and -1 turns on none; _stars needs at least three entries.
    /// </summary>
    private void TurnOnStars(int count)
    {
        count = Mathf.Clamp(count, 0, 3);

        for (int i = 0; i < 3; i++)
        {
            _stars[i].SetActive(i < count);
        }
    }
}
