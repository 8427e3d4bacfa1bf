/*
 * Shows a reward chest pop-up and walks the player through opening it and claiming its rewards.
 * The static SetRewards call stores the chest type and rewards before Show runs. Show then builds
 * a fresh chest from the matching prototype and starts the animator. The animator's state events
 * lock and unlock the single action button and record which animation last finished.
 * OnActionClicked uses that record to act: after the chest animation it dispatches rewards and
 * raises the store and received events; after the dispatch animation it sends analytics, raises
 * OnRewardDispatchedEvent and hides the pop-up, which closes once the hide animation ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtensionMethods;
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo;
using DorbeRo.Match2;
using DorbeRo.RewardDrop;
using Events = DorbeRo.Match2.Events;

public class RewardsChestPopUp : BehaviourPopUp
{
    /// <summary>
    /// Starts with an empty delegate, so DispatchRewardToUserProfile can invoke it even when
    /// nothing has subscribed.
    /// </summary>
    public static event Action<RewardsChestTypes> OnRewardDispatchedEvent = delegate { };

    [Header("Chest Properties")]
    [SerializeField] private Transform _chestRoot;
    [SerializeField] private GameObject[] _chestPrototypes;
    [SerializeField] private float _chestScale;

    [Header("Common Properties")]
    [SerializeField] private Button _actionButton;
    [SerializeField] private TextMeshProUGUI _actionButtonText;

    private IChestView _chestView;
    private IRewardsAnimator _animator;
    private RewardsAnimator.AnimationTypes _animationType;

    /// <summary>
    /// These are static so SetRewards can fill them before any pop-up instance exists, and every
    /// instance reads the same values.
    /// </summary>
    private static RewardsChestTypes ChestType { get; set; }
    private static IEnumerable<DorbeRo.Match2.RewardItem> Rewards { get; set; }

    protected override bool isCustomAnimatied => true;

    #region Monobehaviour
    private void Awake()
    {
        Init();
    }

    private void OnDestroy()
    {
        DeInit();
    }
    #endregion

    #region BehaviourPopUp
    public override void Show()
    {
        SoundManager.Instance.PlaySfxSound("collect_reward");
        // The chest and button text are rebuilt before the base show and the animator start, so
        // the previous chest is replaced before anything becomes visible.
        ResetView();
        EnabledPopUp();
        base.Show();
        _animator.Show();
    }
    #endregion

    private void Init()
    {
        // An IRewardsAnimator component must sit on the same GameObject; Init and later calls use
        // it without a null check.
        _animator = GetComponent<IRewardsAnimator>();
        _animator.Init();

        _animator.OnAnimationStateChangedEvent += OnAnimationStateChangedEvent;
        _actionButton.onClick.AddListener(OnActionClicked);
    }

    private void DeInit()
    {
        if (_animator != null)
        {
            // Unsubscribing stops the animator from calling back into this destroyed pop-up.
            _animator.OnAnimationStateChangedEvent -= OnAnimationStateChangedEvent;
        }
        _animator = null;
    }

    private void ResetView()
    {
        LoadChests();
        _chestView.Bind();
        _chestView.SetActive(true);

        _animator.ResetAnimator();
        _animator.SetChestView(_chestView);

        _actionButton.interactable = true;
        _actionButtonText.text = "Open".Localize();
    }

    private void OnAnimationStateChangedEvent(RewardsAnimator.AnimationTypes animationType, RewardsAnimator.AnimationStates state)
    {
        if (state == RewardsAnimator.AnimationStates.Departure)
        {
            // Locks the button while an animation is running, so clicks in mid-animation are
            // ignored.
            _actionButton.interactable = false;
        }

        if (state == RewardsAnimator.AnimationStates.Ended)
        {
            // OnActionClicked and UpdateLocales branch on this stored value to pick the next step
            // and the button label.
            _animationType = animationType;

            _actionButton.interactable = true;

            if (animationType == RewardsAnimator.AnimationTypes.Dispatch)
            {
                _actionButtonText.text = "Claim".Localize();
            }

            if (animationType == RewardsAnimator.AnimationTypes.Hide)
            {
                CloseButton();
            }
        }
    }

    private static void RaiseRewardDispatchedEvent()
    {
        var rewardsMap = new Dictionary<GeneralItemId, int>();
        var rewards = new List<DorbeRo.Match2.RewardItem>();
        // Each entry is also copied into the list unchanged. For example, entries (A, 5) and (A,
        // 3) give the map entry A = 8, while the list keeps both entries.
        foreach (var reward in Rewards)
        {
            // Reward entries that share an id are summed into one map entry.
            rewardsMap.TryGetValue(reward.id, out var existing);
            rewardsMap[reward.id] = existing + reward.quantity;
            rewards.Add(new DorbeRo.Match2.RewardItem{id = reward.id, quantity = reward.quantity});
        }

        EventBus.Raise<Events.StoreRewardsToDropEvent>(new Events.StoreRewardsToDropEvent(rewards.Select(r => new Reward((int) r.id, r.quantity)).ToList()));
        EventBus.Raise<Events.RewardReceivedEvent>(new Events.RewardReceivedEvent(ChestType.ToString(), rewardsMap));
    }
    private void SendAnalytics()
    {
        var location = AnalyticsConstantEvents.Locations.None;
        // Several chest types share one location; any type not listed here keeps None.
        switch (ChestType)
        {
            case RewardsChestTypes.Treasure_1:
            case RewardsChestTypes.Treasure_2:
            case RewardsChestTypes.Treasure_3:
                location = AnalyticsConstantEvents.Locations.TreasureChest;
                break;
            case RewardsChestTypes.Postcard:
                location = AnalyticsConstantEvents.Locations.PostcardChest;
                break;
            case RewardsChestTypes.Star:
                location = AnalyticsConstantEvents.Locations.StarChest;
                break;
            case RewardsChestTypes.HillClimb:
                location = AnalyticsConstantEvents.Locations.HillClimb;
                break;
            case RewardsChestTypes.TopScores_1:
            case RewardsChestTypes.TopScores_2:
            case RewardsChestTypes.TopScores_3:
            case RewardsChestTypes.TopScores_4:
                location = AnalyticsConstantEvents.Locations.TopScores;
                break;
        }
        AnalyticService.RewardCollect(Rewards.ToList(), location);
    }

    private void DispatchRewardToUserProfile()
    {
        OnRewardDispatchedEvent(ChestType);
    }

    private void OnActionClicked()
    {
        // The button is disabled at once to block double clicks. It is enabled again when the next
        // animation reports Ended.
        _actionButton.interactable = false;

        if (_animationType == RewardsAnimator.AnimationTypes.Dispatch)
        {
            SendAnalytics();
            DispatchRewardToUserProfile();
            _animator.Hide();
        }

        if (_animationType == RewardsAnimator.AnimationTypes.Chest)
        {
            _animator.StartDispatch(Rewards);
            RaiseRewardDispatchedEvent();
        }
    }

    private void LoadChests()
    {
        if (_chestView != null)
        {
            _chestView.Destroy();
            _chestView = null;
        }

        // Prototypes are indexed from the enum value minus one, so a chest type with value 3 uses
        // _chestPrototypes[2].
        var chestGo = Instantiate(_chestPrototypes[(int) ChestType - 1]);
        chestGo.transform.SetParent(_chestRoot, false);
        chestGo.transform.localPosition = Vector3.zero;
        chestGo.transform.localScale = Vector3.one * _chestScale;
        // The chest stays inactive until ResetView has bound it and turned it on.
        chestGo.SetActive(false);

        _chestView = chestGo.GetComponent<IChestView>();
        _chestView.Init();
    }

    /// <summary>
    /// This must be called before Show. The enumerable is stored as given and is enumerated again
    /// by the dispatch animation, by the events and by analytics.
    /// </summary>
    public static void SetRewards(RewardsChestTypes chestType, IEnumerable<DorbeRo.Match2.RewardItem> rewardItems)
    {
        ChestType = chestType;
        Rewards = rewardItems;
    }

    #region LOCALIZATION CALLBACKS

    private void OnEnable()
    {
        // The subscription lasts only while the pop-up is enabled, so a locale change while it is
        // hidden does not touch the button text.
        LocaleManager.Instance.OnLocaleChangedEvent += UpdateLocales;
    }

    protected override void OnDisable()
    {
        LocaleManager.Instance.OnLocaleChangedEvent -= UpdateLocales;
    }

    private void UpdateLocales()
    {
        // Every animation type other than Dispatch shows the Open label.
        _actionButtonText.text = _animationType == RewardsAnimator.AnimationTypes.Dispatch
            ? "Claim".Localize()
            : "Open".Localize();
    }

    #endregion
    
    private void OnValidate()
    {
        // In the editor, missing references are filled from the first Button and that button's
        // text component found among the children.
        if (_actionButton == null)
        {
            _actionButton = GetComponentInChildren<Button>();
        }

        if (_actionButton != null && _actionButtonText == null)
        {
            _actionButtonText = _actionButton.GetComponentInChildren<TextMeshProUGUI>(true);
        }
    }
}
