/*
 * Plays a reward popup as three DOTween sequences (show, dispatch and hide) across a back view, a
 * chest view, a controls view and pooled item views and projectiles. Init collects the child views
 * and pre-creates five items and five projectiles. SetChestView must be called before any sequence
 * is built, because all three read ChestView. Each public call sets ActiveAnimationType, builds a
 * fresh sequence and plays it, raising OnAnimationStateChangedEvent with Started and Ended. During
 * dispatch the chest opens, then each reward flies as a projectile from the chest to a slot and is
 * revealed as a bound item view.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DorbeRo.Match2;

public class RewardsAnimator : MonoBehaviour, IRewardsAnimator
{
    /// <summary>
    /// Size of both pools. Dispatch indexes the pools by reward index, so at most five rewards can
    /// be shown at once.
    /// </summary>
    private const int MAX_REWARDS_COUNT = 5;

    /// <summary>
    /// Wait inserted before each step's callback by GenerateContiniousDelayedCallSequence.
    /// </summary>
    [SerializeField, Range(0.001f, 5f)]
    private float _delayBetweenActions = 0.1f;

    /// <summary>
    /// Wait before each item's hide in the hide sequence.
    /// </summary>
    [SerializeField, Range(0.001f, 5f)]
    private float _delayBetweenItemsActions = 0.1f;

    [Header("Item Properties")]
    [SerializeField]
    private RectTransform _itemsRoot;

    [SerializeField]
    private GameObject _itemPrototype;

    [Header("Projectile Properties")]
    [SerializeField]
    private RectTransform _projectilesRoot;

    [SerializeField]
    private GameObject _projectilePrototype;

    [Header("Animation Properties")]
    [SerializeField, Range(.01f, 1)]
    private float _projectileFlyDuration;

    [SerializeField, Range(.01f, 1)]
    private float _rewardItemShowDuration;


    private IBackView _backView;
    private IEnumerable<IRewardsAreaView> _areaViews;
    private IEnumerable<IRewardItemView> _itemViews;
    private List<RectTransform> _projectiles;
    private IControlsView _controlsView;

    private IRewardsAreaView _activeRewardsAreaView;
    /// <summary>
    /// Last sequence built and played by Show, StartDispatch or Hide.
    /// </summary>
    private Sequence _sequence;

    /// <summary>
    /// The start and complete callbacks read this when they fire, not when the sequence is built.
    /// </summary>
    private AnimationTypes ActiveAnimationType { get; set; }
    private IChestView ChestView { get; set; }
    private IEnumerable<RewardItem> Rewards { get; set; }

    /// <summary>
    /// Starts with an empty handler, so raising it with no subscribers does not throw.
    /// </summary>
    public event Action<AnimationTypes, AnimationStates> OnAnimationStateChangedEvent = (a, b) => { };

    public enum AnimationTypes
    {
        Show,
        Dispatch,
        Hide,
    }

    public enum AnimationStates
    {
        Started,
        Ended,
    }

    public void Init()
    {
        // Passing true also finds inactive children, since the popup may be hidden while Init
        // runs.
        _backView = GetComponentInChildren<IBackView>(true);
        _backView.Init();

        _areaViews = GetComponentsInChildren<IRewardsAreaView>(true);

        _controlsView = GetComponentInChildren<IControlsView>(true);
        _controlsView.Init();

        LoadItems();
        LoadProjectiles();
    }

    /// <summary>
    /// Pooled items and projectiles are kept, but views and rewards are cleared, so Init must run
    /// again before playing.
    /// </summary>
    public void DeInit()
    {
        _backView.DeInit();
        _backView = null;

        _controlsView.DeInit();
        _controlsView = null;

        _sequence = null;
        _areaViews = null;
        Rewards = null;
    }

    public void SetChestView(IChestView chestView)
    {
        ChestView = chestView;
    }


    /// <summary>
    /// Hides every pooled item and projectile so a new dispatch starts without the previous run's
    /// rewards showing.
    /// </summary>
    public void ResetAnimator()
    {
        ResetItems();
        ResetProjectiles();
    }

    public void StartDispatch(IEnumerable<RewardItem> rewards)
    {
        ActiveAnimationType = AnimationTypes.Dispatch;
        Rewards = rewards;

        // Picks the area whose slot count equals the reward count; for example, three rewards use
        // the three-slot area. First throws InvalidOperationException if no area matches. Rewards
        // is enumerated repeatedly here and in the dispatch loop.
        _activeRewardsAreaView = Rewards.Any()
            ? _areaViews.First(av => av.SlotsCount == Rewards.Count())
            : _areaViews.First();
        _sequence = GenerateDispatchSequence();
        _sequence.Play();
    }

    public void Show()
    {
        ActiveAnimationType = AnimationTypes.Show;
        _sequence = GenerateShowSequence();
        _sequence.Play();
    }

    public void Hide()
    {
        ActiveAnimationType = AnimationTypes.Hide;
        _sequence = GenerateHideSequence();
        _sequence.Play();
    }


    private void LoadItems()
    {
        List<IRewardItemView> itemViews = new List<IRewardItemView>();

        for (int i = 0; i < MAX_REWARDS_COUNT; i++)
        {
            var itemObj = Instantiate(_itemPrototype);
            // Passing false keeps the prototype's local layout under the root instead of
            // preserving its world position.
            itemObj.transform.SetParent(_itemsRoot, false);
            itemObj.SetActive(false);


            // The prototype must carry an IRewardItemView component; each view is initialised once
            // here.
            var itemView = itemObj.GetComponent<IRewardItemView>();
            itemView.Init();
            itemViews.Add(itemView);
        }

        _itemViews = itemViews;
    }

    private void ResetItems()
    {
        foreach (var itemView in _itemViews)
        {
            itemView.SetActive(false);
        }
    }

    private void LoadProjectiles()
    {
        List<RectTransform> projectiles = new List<RectTransform>();

        for (int i = 0; i < MAX_REWARDS_COUNT; i++)
        {
            var projectileObj = Instantiate(_projectilePrototype);
            projectileObj.transform.SetParent(_projectilesRoot, false);
            projectileObj.SetActive(false);

            projectiles.Add(projectileObj.GetComponent<RectTransform>());
        }

        _projectiles = projectiles;
    }

    private void ResetProjectiles()
    {
        foreach (var projectile in _projectiles)
        {
            projectile.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Chest steps each take the action delay plus their own duration. With the defaults, a chest
    /// open lasting 0.5 s ends at 0.6 s before the first reward starts.
    /// </summary>
    private Sequence GenerateDispatchSequence()
    {
        Sequence sequence = DOTween.Sequence();

        //Started
        sequence.OnStart(() =>
        {
            OnAnimationStateChangedEvent(ActiveAnimationType, AnimationStates.Started);
        });

        //Chest Open
        sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, ChestView.OpenDuration,
            () =>
            {
                ChestView.Open();
            })
        );

        //Loop
        for (int i = 0; i < Rewards.Count(); i++)
        {
            // Reward i is paired with projectile i, item view i and slot i of the active area.
            RewardItem reward = Rewards.ElementAt(i);
            RectTransform projectile = _projectiles.ElementAt(i);
            IRewardItemView itemView = _itemViews.ElementAt(i);
            RectTransform slot = _activeRewardsAreaView.Slots.ElementAt(i);

            //Chest Dispatch
            sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, ChestView.DispatchDuration,
                () =>
                {
                    ChestView.Dispatch();
                })
            );

            //Show Projectile
            sequence.Append(DOVirtual.DelayedCall(.1f,
                () =>
                {
                    // Runs later than it was scheduled, so it bails out if the projectile was
                    // destroyed (Unity's bool conversion) or the chest view was cleared.
                    if (projectile == null || !projectile.gameObject || ChestView == null)
                        return;

                    projectile.position = ChestView.Position;

                    projectile.gameObject.SetActive(true);
                }));

            //Projectile Fly
            sequence.Append(_projectiles[i].DOMove(slot.transform.position, _projectileFlyDuration));

            //Show rewards
            sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, _rewardItemShowDuration,
                () =>
                {
                    // The projectile disappears as the item appears, bound with the slot's
                    // anchored position and scale.
                    projectile.gameObject.SetActive(false);

                    itemView.Type = reward.id;
                    itemView.Count = reward.quantity;
                    itemView.Position = slot.anchoredPosition;
                    itemView.Size = slot.transform.localScale;
                    itemView.Bind();

                    itemView.SetActive(true);
                }));
        }

        //Chest Empty
        sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, ChestView.EmptyDuration,
           () =>
           {
               ChestView.Empty();
           })
       );

        //Controls Highlight
        sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, _controlsView.HighlightDuration,
           () =>
           {
               // Highlight is the last step, so Ended fires only after the controls have
               // highlighted.
               _controlsView.Highlight();
           })
       );

        //Ended
        sequence.OnComplete(() =>
        {
            OnAnimationStateChangedEvent(ActiveAnimationType, AnimationStates.Ended);
        });

        return sequence;
    }

    /// <summary>
    /// Appends the back view, then chest entry, then controls, each as delay, callback and its
    /// duration.
    /// </summary>
    private Sequence GenerateShowSequence()
    {
        Sequence sequence = DOTween.Sequence();

        //Started
        sequence.OnStart(() =>
        {
            OnAnimationStateChangedEvent(ActiveAnimationType, AnimationStates.Started);
        });

        //Back Show
        sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, _backView.ShowDuration,
            () =>
            {
                _backView.Show();
            })
        );

        //Chest In
        sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, ChestView.InDuration,
            () =>
            {
                ChestView.In(false);
            })
        );

        //Controls Show
        sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, _controlsView.ShowDuration,
            () =>
            {
                _controlsView.Show();
            })
        );

        //Ended
        sequence.OnComplete(() =>
        {
            OnAnimationStateChangedEvent(ActiveAnimationType, AnimationStates.Ended);
        });

        return sequence;
    }

    /// <summary>
    /// Hides the controls, then runs the chest out and back hide steps in order.
    /// </summary>
    private Sequence GenerateHideSequence()
    {
        Sequence sequence = DOTween.Sequence();

        //Started
        sequence.OnStart(() =>
        {
            OnAnimationStateChangedEvent(ActiveAnimationType, AnimationStates.Started);
        });

        //Controls Hide
        sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, _controlsView.HideDuration,
            () =>
            {
                _controlsView.Hide();
            })
        );

        foreach (var itemView in _itemViews)
        {
            if (!itemView.IsActive)
                continue;

            // Join starts every active item's hide alongside the controls-hide step rather than
            // after it. Inactive items, such as those from an unfinished dispatch, are skipped.
            sequence.Join(GenerateContiniousDelayedCallSequence(_delayBetweenItemsActions, itemView.HideDuration,
                () =>
                {
                    itemView.Hide();
                }));

        }

        //Chest Out
        sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, ChestView.OutDuration,
            () =>
            {
                ChestView.Out();
            })
        );

        //Back Hide
        sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, _backView.HideDuration,
            () =>
            {
                _backView.Hide();
            })
        );

        //Ended
        sequence.OnComplete(() =>
        {
            OnAnimationStateChangedEvent(ActiveAnimationType, AnimationStates.Ended);
        });

        return sequence;
    }

    /// <summary>
    /// Wraps a step as wait, callback, wait, so the next appended step begins only after the
    /// callback's animation has had its duration. For example, delay 0.1 and duration 0.5 fire the
    /// callback at 0.1 s and end the sub-sequence at 0.6 s.
    /// </summary>
    private Sequence GenerateContiniousDelayedCallSequence(float delay, float duration, TweenCallback callback)
    {
        Sequence sequence = DOTween.Sequence();

        sequence.Append(DOVirtual.DelayedCall(delay, callback));
        sequence.Append(DOVirtual.DelayedCall(duration, () => { }));

        return sequence;
    }
}
