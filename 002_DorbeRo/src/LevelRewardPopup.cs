/*
 * Runs the level-win popup. Show marks the attempt as completed, fades the music, shows the score,
 * hides every star and then shows the earned stars one at a time before the claim button turns on.
 * Claiming shrinks the button, raises the level-end event a second later and hides the popup. When
 * the base popup finishes disabling, DisabledPopUp loads hill climb, starts the next level for
 * level 1, or loads the main scene. OnEnable picks star or hill-climb art from the play mode,
 * texts refresh on Show and whenever the locale changes while enabled, and OnDisable resets the
 * visuals for the next showing.
 */
using DG.Tweening;
using TelreVex.MagicBakery;
using Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelRewardPopup : BehaviourPopUp
{
    /// <summary>
    /// Matched by index with _starAnimators, so that list must be at least as long as this one.
    /// </summary>
    [SerializeField] private List<GameObject> _starImages;

    [SerializeField] private Button _claimButton;

    /// <summary>
    /// Seconds between one star appearing and the next.
    /// </summary>
    [SerializeField] private float _timeBetweenStarShow;

    [SerializeField] private GameObject _confetti;

    [SerializeField] private GameObject _hillClimbImage;
    [SerializeField] private GameObject starsHolder;

    [SerializeField] private List<Animator> _starAnimators;

    [SerializeField] private Animator _buttonAnimator;

    [SerializeField] private TextMeshProUGUI _scoreCountText;
    [SerializeField] private TextMeshProUGUI _yourScoresText;
    [SerializeField] private TextMeshProUGUI _nextButtonText;
    [SerializeField] private TextMeshProUGUI _youGetLabel;

    /// <summary>
    /// Set once disabling starts so ClaimClick does nothing; Show clears it again.
    /// </summary>
    private bool _isDisabled;

    private PlayerProgressManager plProgress;

    private int _starCount;

    private int StarCount
    {
        get { return _starCount; }
        set
        {
            _starCount = value;
        }
    }

    /// <summary>
    /// Caches the progress manager for Initialize and clears the score text until Show fills it.
    /// </summary>
    private void Awake()
    {
        plProgress = PlayerProgressManager.Instance;
        _scoreCountText.text = string.Empty;
    }

    protected override void OnEnable()
    {
        // This handler is removed in OnDisable, so locale changes reach the popup only while it is
        // enabled.
        LocaleManager.Instance.OnLocaleChangedEvent += UpdateLocales;

        CheckAlternativeSprites();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        ResetPopUp();
        LocaleManager.Instance.OnLocaleChangedEvent -= UpdateLocales;
    }

    private void CheckAlternativeSprites()
    {
        // Hill-climb mode shows its own image instead of the star holder.
        var isHillClimb = MatchManager.Instance.playModeWidget.GetCurrentPlayMode.Equals(PlayMode.HillClimb);
        _hillClimbImage.SetActive(isHillClimb);
        starsHolder.SetActive(!isHillClimb);
    }

    public override void Show()
    {
        _isDisabled = false;
        MatchManager.Instance.LevelAttemptInfoMediator.Completed = true;
        SoundManager.Instance.FadeMusic(false);
        BindView();
        ShowScores();
        EnabledPopUp();
        // Stops coroutines from an earlier showing so only one star reveal runs.
        StopAllCoroutines();
        UpdateLocales();
        // Hides all stars before ShowStars starts, so the reveal always begins from none.
        Initialize();
        StartCoroutine(ShowStars());
        SoundManager.Instance.PlaySfxSound("lvl_reward_music");
        // Stops the state fade image from catching taps while this popup is open.
        StateManager.Instance.Fade.raycastTarget = false;

        FacebookManager.Instance.connectLocation = AnalyticsConstantEvents.Locations.LevelReward;
        MatchManager.Instance.location = AnalyticsConstantEvents.Locations.LevelReward;
        AnalyticService.LevelAtempt();
    }

    private void UpdateLocales()
    {
        _yourScoresText.text = "LevelRewardPopUpScoresMessage".Localize();
        _nextButtonText.text = "Next".Localize();
        _youGetLabel.text = "LevelRewardPopUpYouGet".Localize();
    }

    private void ShowScores()
    {
        var score = ScoreManager.Instance.ScoresInCurrentLevel;
        _scoreCountText.text = Helper.ScoreToString(score);
        _scoreCountText.gameObject.SetActive(true);
    }

    public override void Hide()
    {
        SoundManager.Instance.FadeMusic(true);
        base.Hide();
    }

    /// <summary>
    /// Left empty so the back/return input does nothing on this popup.
    /// </summary>
    protected override void OnReturnClick()
    {
    }

    /// <summary>
    /// Runs once the hide has finished. Tutorial levels, up to firstLevelsOfTutorial, clear the
    /// pending victory. Hill-climb mode then loads hill climb, level 1 moves straight to the next
    /// level, and every other case loads the main scene.
    /// </summary>
    protected override void DisabledPopUp()
    {
        _isDisabled = true;
        CloseButton();
        base.DisabledPopUp();
        if (PlayerProgressManager.Instance.progress.currentLevel <= GameManager.Instance.config.firstLevelsOfTutorial)
        {
            PlayerProgressManager.Instance.progress.lastLevelResult.isHavePendingVictory = false;
        }
        if (MatchManager.Instance.playModeWidget.GetCurrentPlayMode.Equals(PlayMode.HillClimb))
        {
            LoaderScene.Instance.LoadHillClimb();
        }
        else if(PlayerProgressManager.Instance.progress.currentLevel == 1)
        {
            PlayerProgressManager.Instance.PreStartNextLevel();
        }
        else
        {
            LoaderScene.Instance.LoadMain();
        }
    }

    /// <summary>
    /// Turns off each star and its animator, takes StarCount from starsInThisTry, and saves
    /// progress.
    /// </summary>
    private void Initialize()
    {
        for (int i = 0; i < _starImages.Count; i++)
        {
            _starAnimators[i].enabled = false;
            _starImages[i].SetActive(false);
        }
        if (plProgress.progress.lastLevelResult.isHavePendingVictory && plProgress.progress.lastLevelResult.isNeedStarReward)
        {
            StarCount = PlayerProgressManager.Instance.progress.lastLevelResult.starsInThisTry;
        }
        else
        {
            StarCount = PlayerProgressManager.Instance.progress.lastLevelResult.starsInThisTry;
        }
        PlayerProgressManager.Instance.SaveProgress();
    }

    /// <summary>
    /// Plays the win animation and waits for the appear animation to go from In to Idle. It then
    /// shows starsInThisTry stars, each after the last by _timeBetweenStarShow, so that count must
    /// not be larger than the star lists. With 3 stars and 0.4 s, the button turns on 1.3 s after
    /// Idle: three waits of 0.4 s plus 0.1 s.
    /// </summary>
    private IEnumerator ShowStars()
    {
        var starsShowDelayWaiter = new WaitForSeconds(_timeBetweenStarShow);
        CharacterPool.Instance.characterObject.PlayAnimation(CharacterAnim.LevelWin);
        _claimButton.interactable = false;
        yield return StartCoroutine(AnimationControl.PlayAnimationCoroutine(_appearAnimation, "In", "Idle"));
        var starsCount = PlayerProgressManager.Instance.progress.lastLevelResult.starsInThisTry;
        
        for (int i = 0; i < starsCount; ++i)
        {
            _starImages[i].SetActive(true);
            _starAnimators[i].enabled = true;
            _starAnimators[i].SetTrigger("Appear");
            yield return starsShowDelayWaiter;
        }
        var secWaiter = new WaitForSeconds(0.1f);
        yield return secWaiter;
        _confetti.SetActive(true);
        _buttonAnimator.SetTrigger("Jump");
        _claimButton.interactable = true;
    }

    private IEnumerator HideCoroutine()
    {
        // The button is switched off after 0.1 s, partway through its 0.2 s shrink.
        _claimButton.gameObject.transform.DOScale(Vector3.zero, 0.2f);
        var secWaiter = new WaitForSeconds(0.1f);
        yield return secWaiter;
        _claimButton.gameObject.SetActive(false);
        // The level-end event fires one second later, while Hide is called right away.
        DOVirtual.DelayedCall(1f, () =>
        {
            DDAEvents.RaiseOnLevelEnd(true, MatchManager.Instance.getLevel);
        });
        Hide();
    }

    private void ResetPopUp()
    {
        _confetti.SetActive(false);
        _scoreCountText.gameObject.SetActive(false);
        _claimButton.gameObject.SetActive(true);
        _claimButton.gameObject.transform.localScale = Vector3.one;
        // Kills any tweens still running on the button so they cannot change it after the reset.
        _claimButton.DOKill();
    }

    public void ClaimClick()
    {
        // Ignores taps once the popup is being disabled.
        if (_isDisabled)
        {
            return;
        }
        CharacterPool.Instance.DespawnCharacter();
        AnalyticService.TutorialState(GameManager.Instance.analyticTutorial.GetSendId(GameManager.Instance.analyticTutorial.sendCompleteLevel, PlayerProgressManager.Instance.progress.currentLevel));
        SoundManager.Instance.PlaySfxSound("victory_stars-pencil");
        _claimButton.interactable = false;
        StartCoroutine(HideCoroutine());
    }
}
