/*
 * Pooled scroll row for one postcard collection: a localized title, postcard item views, a
 * progress bar and a claim button with a reward chest. Setup first runs a one-time Init, which
 * creates the chest and the initial pool of item views and adds the claim listener. It then reads
 * the collection at its index and refreshes the title, postcards and reward state. The claim
 * button raises the static OnDispatchRewardClickedEvent with the collection id, and locale changes
 * re-run UpdateLocales while the row is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PostcardsRowElement : PooledScrollRectElement<PostcardCollectionData>
{
    /// <summary>
    /// Starts as an empty lambda so it can be invoked without a null check; listeners are added to
    /// it with +=.
    /// </summary>
    public static Action<string> OnDispatchRewardClickedEvent = _ => { };

    [Header("Title")]
    [SerializeField] private TextMeshProUGUI _titleText;

    [Header("Items")]
    [SerializeField] private Transform _itemsRoot;
    [SerializeField] private GameObject _itemPrototype;

    [Header("Progress")]
    [SerializeField] private GameObject _progressObject;
    [SerializeField] private Image _progressImage;
    [SerializeField] private TextMeshProUGUI _progressText;

    [Header("ClaimButton")]
    [SerializeField] private GameObject _claimButtonObject;
    [SerializeField] private Button _claimButton;
    [SerializeField] private TextMeshProUGUI _claimButtonLabel;

    [Header("Reward")]
    [SerializeField] private GameObject _rewardPanelObject;
    [SerializeField] private RectTransform _rewardIconProgressAnchor;
    [SerializeField] private RectTransform _rewardIconClaimAnchor;
    [SerializeField] private RectTransform _rewardIconRectTransform;
    [SerializeField] private GameObject _rewardIconObject;
    [SerializeField] private GameObject _rewardChestPrototype;
    /// <summary>
    /// Assigned in CreateChest from the chest instantiated under the reward icon.
    /// </summary>
    private IChestView _chestView;
    [SerializeField] private float _rewardChestScale = 0.17f;
    [SerializeField] private float _delayBeforeChestShow = 0.2f;

    [Header("Common")]
    [SerializeField] private int _initialItemPoolSize = 4;

    private readonly List<PostcardItemView> _postcardsItemViewsPool = new List<PostcardItemView>();

    public PostcardCollectionData Collection { get; private set; }

    public bool IsInit { get; private set; }

    private void Init()
    {
        // Runs once; after DeInit clears the flag, a later Setup would run it again, creating
        // another chest and another set of pooled views.
        if (IsInit) return;

        CreateChest();
        FillItemsPool();

        _claimButton.onClick.AddListener(OnDispatchRewardClickedCallback);

        IsInit = true;
    }

    private void UpdateLocales()
    {
        _titleText.text = Collection.Title.Localize(Localization.LocalesCategory.City);
        _claimButtonLabel.text = "Open".Localize(Localization.LocalesCategory.Default);
    }

    private void DeInit()
    {
        IsInit = false;
        _claimButton.onClick.RemoveListener(OnDispatchRewardClickedCallback);
    }

    public override void Setup(int placement, List<PostcardCollectionData> allData)
    {
        if (!IsInit) { Init(); }
        // Pooled rows may be inactive, and activating one here also runs OnEnable's locale
        // subscription.
        if (!gameObject.activeSelf) gameObject.SetActive(true);
        Collection = allData[placement];
        UpdateLocales();
        SetupPostcards();
        SetupReward();
    }

    private void OnEnable()
    {
        // Subscribing on enable and unsubscribing on disable keeps hidden pooled rows from
        // reacting to locale changes.
        Localization.LocaleManager.Instance.OnLocaleChangedEvent += UpdateLocales;
    }

    private void OnDisable()
    {
        Localization.LocaleManager.Instance.OnLocaleChangedEvent -= UpdateLocales;

    }
    #region Postcards
    private void SetupPostcards()
    {
        // The pool grows to at least PostcardsCount and never shrinks.
        AlignItemsPoolByItemsCount();
        IEnumerable<Postcard> postcards = Collection.Postcards;

        for (int i = 0; i < _postcardsItemViewsPool.Count; i++)
        {
            // ElementAtOrDefault yields null past the end of the list, so surplus views get null
            // and are then hidden.
            Postcard data = postcards.ElementAtOrDefault(i);
            _postcardsItemViewsPool[i].Init(data);
            _postcardsItemViewsPool[i].gameObject.SetActive(i < Collection.PostcardsCount);
        }
    }
    #endregion

    #region Reward
    private void SetupReward()
    {
        // The reward panel shows only while the reward has not been dispatched and the episode is
        // available.
        _rewardPanelObject.SetActive(!Collection.IsRewardDispatched && Collection.IsEpisodeAvailable);
        SetupProgress();
        SetupClaim();
    }

    private void SetupProgress()
    {
        _progressObject.SetActive(Collection.IsClaimInProgress);
        // The bar fill is current divided by max, and the label shows both values, e.g. "3/6".
        _progressImage.fillAmount = Collection.ClaimProgressCurrent / Collection.ClaimProgressMax;
        _progressText.text = $"{Collection.ClaimProgressCurrent}/{Collection.ClaimProgressMax}";
    }

    private void SetupClaim()
    {
        // The progress and claim states exclude each other: the button shows only when no claim is
        // in progress, and the icon takes the position and scale of the matching anchor.
        _claimButtonObject.SetActive(!Collection.IsClaimInProgress);
        _rewardIconObject.SetActive(true);
        _rewardIconRectTransform.anchoredPosition = Collection.IsClaimInProgress
            ? _rewardIconProgressAnchor.anchoredPosition
            : _rewardIconClaimAnchor.anchoredPosition;
        _rewardIconObject.transform.localScale = Collection.IsClaimInProgress
            ? _rewardIconProgressAnchor.localScale
            : _rewardIconClaimAnchor.localScale;
        // The delay is multiplied by 1/Time.timeScale, e.g. 0.2 at timeScale 0.5 becomes 0.4.
        DOVirtual.DelayedCall(_delayBeforeChestShow / Time.timeScale, () =>
        {
            // The callback runs later, so it checks for a chest view before playing In and, when
            // the reward is claimable, the idle animation.
            if (_chestView == null) return;

            _chestView.In(true);
            if (!Collection.IsClaimInProgress)
            {
                _chestView.Idle();
            }
        });
    }
    #endregion

    #region Pool
    private void FillItemsPool()
    {
        // Pre-creates _initialItemPoolSize hidden views, each initialized with null, so the first
        // rows need fewer instantiations.
        for (int i = 0; i < _initialItemPoolSize; i++)
        {
            var result = CreateItem();
            result.Init(null);
            result.gameObject.SetActive(false);

            _postcardsItemViewsPool.Add(result);
        }
    }

    private void AlignItemsPoolByItemsCount()
    {
        // Views added here are not initialized; SetupPostcards initializes every pooled view right
        // after this.
        while (_postcardsItemViewsPool.Count < Collection.PostcardsCount)
        {
            _postcardsItemViewsPool.Add(CreateItem());
        }
    }
    #endregion

    #region Views
    private void CreateChest()
    {
        GameObject chest = Instantiate(_rewardChestPrototype);

        // The chest is parented to the reward icon, so it follows the icon's anchor and scale
        // changes; it is then reset to the origin at a uniform _rewardChestScale.
        chest.transform.SetParent(_rewardIconObject.transform, false);
        chest.transform.localPosition = Vector3.zero;

        chest.transform.localScale = new Vector3(
            _rewardChestScale,
            _rewardChestScale,
            _rewardChestScale);
        // The prefab must carry an IChestView component; Init and Bind run once per row
        // initialization.
        _chestView = chest.GetComponent<IChestView>();
        _chestView.Init();
        _chestView.Bind();
    }

    private PostcardItemView CreateItem()
    {
        var result = Instantiate(_itemPrototype);
        result.transform.SetParent(_itemsRoot, false);
        result.SetActive(false);

        return result.GetComponent<PostcardItemView>();
    }
    #endregion

    private void OnDispatchRewardClickedCallback()
    {
        OnDispatchRewardClickedEvent(Collection.Id);
    }
}
