/*
 * Animates reward items flying from the middle of the view to on-screen drop targets whenever the
 * model's reward collection reports a change. Targets are gathered by tag on each scene load, with
 * the bank target added in Bank state. Each item is matched to a target, given a spawned view and
 * its own tween sequence. All sequences are merged into one; when it completes, the static
 * IsAnimating flag clears and a RewardsDroppedEvent lists the dispatched items. Outside Bank
 * state, a coroutine holds the animation until the main scene and its UI are showing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Events;
using TelreVex.MagicBakery;
using TelreVex.Map;
using UnityEngine;

public class RewardDropView : MonoBehaviour
{
    /// <summary>
    /// FillTargets and AddBankTarget both find targets by this tag.
    /// </summary>
    private const string DROP_TARGET_TAG = "DropTarget";
    
    // offsets need for all items positions calculation
    private const float OFFSET_220 = 220f;
    private const float OFFSET_170 = 170f;
    private const float OFFSET_110 = 110f;
    /// <summary>
    /// Serves both as the time at which flight starts inside an item sequence and as the flight
    /// duration.
    /// </summary>
    const float FLYING_TIME = 1f;
    const float DELAY_TIME = 1f;
    
    [SerializeField] private GameObject _projectileViewPrototype;
    
    /// <summary>
    /// Static so other code can read it. It turns true on any non-empty change and false only when
    /// the merged sequence completes.
    /// </summary>
    public static bool IsAnimating { get; private set; }

    /// <summary>
    /// Min and max for the random Y of the middle point. The next field gives the same bounds for
    /// X.
    /// </summary>
    private Vector2 _middlePointOriginY = new Vector2(-5f, 10f);
    private Vector2 _middlePointOriginX = new Vector2(-5f, 5f);
    
    private List<RewardDropTarget> _allTargets;
    private List<RewardItem> _allRewardItems;

    private List<Vector3> _positionsToSpawn;
    
    /// <summary>
    /// Vector2.zero means no middle point has been chosen yet.
    /// </summary>
    private Vector2 _middlePointOrigin;
    private Vector3 _centerOfView;

    private Vector2 MiddlePointOrigin {
        get
        {
            // Chosen once, then cached for all later drops. For example, X lies in [-5, 5] and Y
            // in [-5, 10]. A pick that lands exactly on zero is treated as unset and picked again
            // on the next read.
            if (_middlePointOrigin == Vector2.zero)
            {
                _middlePointOrigin = new Vector2(Random.Range(_middlePointOriginX.x, _middlePointOriginX.y),
                    Random.Range(_middlePointOriginY.x, _middlePointOriginY.y));
            }
            return _middlePointOrigin;
        }
    }

    /// <summary>
    /// Resolved through the injector on every access rather than stored.
    /// </summary>
    private IRewardDropModel Model => DependencyInjector.Resolve<IRewardDropModel>();

    private void Awake()
    {
        // Model changes are only listened to after the game initializes. Targets are rebuilt on
        // every scene load.
        Game.OnGameInitialized += OnGameInit;
        EventBus.Subscribe<SceneLoadedEvent>(SceneLoadedCallback);
    }

    private void OnGameInit()
    {
        // One-shot handler: it removes itself so the model subscription is added once.
        Game.OnGameInitialized -= OnGameInit;
        Model.Rewards.OnChangedEvent += OnRewardDropCallback;
    }

    private void SceneLoadedCallback(EventBus.Event evnt)
    {
        // A scene load must fill _allTargets before any reward drop arrives, since target lookups
        // read it.
        FillTargets();
    }
    
    private void OnRewardDropCallback(IEnumerable<RewardItem> data)
    {
        // A null or empty change is ignored, and IsAnimating is left as it was.
        if (data == null || data.Count() <= 0)
        {
            return;
        }

        IsAnimating = true;
        // Copied to a list because AnimateDrop indexes it and then removes the dispatched entries.
        _allRewardItems = data.ToList();
        
        // Target counts are decreased before any flight starts. AnimateDrop repeats the same
        // guarded call, so a target reporting IsDecreased is skipped in both places.
        foreach (var item in _allRewardItems)
        {
            var target = GetTargetForCurrentItem(item.id);
            if (target != null && !target.IsDecreased)
            {
                target.DecreaseCount(item.quantity);
            }
        }
        
        // In Bank state the bank target is added and the animation starts at once; otherwise it
        // waits in a coroutine.
        if (StateManager.Instance.currentState == StateType.Bank)
        {
            AddBankTarget();
            PrepareToDrop();
        }
        else
        {
            StartCoroutine(WaitForAnimationAvailable());
        }
    }

    private IEnumerator WaitForAnimationAvailable()
    {
        yield return null;
        
        // Polls once per frame until no state is opening, the loaded scene is "Main", and the main
        // UI is visible.
        while (StateManager.Instance.isOpeningState || 
               LoaderScene.Instance.CurrentSceneName != "Main" || 
               MainUIVisibilityController.IsVisible == false)
        {
            yield return null;
        }
        
        PrepareToDrop();
    }

    private void PrepareToDrop()
    {
        // Camera x and y with z forced to 0. Spawn positions and fly paths are built from this
        // point, so it is set before FillStartPositions.
        _centerOfView = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);
        FillStartPositions();
        AnimateDrop();
    }

    private void AnimateDrop()
    {
        // Parent for spawned views: the bank popup's canvas in Bank state, else the map
        // controller's parent, else this object.
        Transform traget = null;
        if (StateManager.Instance.currentState == StateType.Bank)
        {
            traget = FindObjectOfType<BankPopUp>().GetComponentInChildren<Canvas>().transform;
        }
        else if (MapController.Instance != null)
        {
            traget = MapController.Instance.transform.parent;
        }
        else
        {
            traget = this.transform;
        }

        var dispatchedRewards = new List<RewardItem>();

        // Every item sequence is inserted at time 0, so all items fly together, and this sequence
        // completes after the longest of them.
        var sequenceReward = DOTween.Sequence();
        
        // for all items to drop
        for (int i = 0; i < _allRewardItems.Count; i++)
        {
            var item = _allRewardItems[i];
            // FillStartPositions lays out only one to five items; any item beyond those positions
            // spawns at the view centre.
            var itemStartPosition = i < _positionsToSpawn.Count ? _positionsToSpawn[i] : _centerOfView;
            var target = GetTargetForCurrentItem(item.id);

            // An item with no matching target gets no view. It stays in _allRewardItems and is
            // left out of the raised event.
            if (target == null)
            {
                continue;
            }

            var itemView = CreateItemView(item, itemStartPosition, traget);

            if (!target.IsDecreased)
            {
                target.DecreaseCount(item.quantity);
            }

            var targetPosition = target.GetTargetPosition();
            
            // The path runs from the view centre, not from the item's start position, to the
            // target, shaped by the cached middle point.
            var animationPath = AnimatorUtils.GenerateFlyPathByMiddlePointOrigin(_centerOfView, targetPosition, MiddlePointOrigin);

            var sequence = DOTween.Sequence();
            
            // Leading segment; the flight itself is inserted at FLYING_TIME.
            sequence.Append(AnimatorUtils.GenerateContiniousDelayedCallSequence(0f, FLYING_TIME, () => { }));
            
            if (target.IsBankTarget())
            {
                // Bank targets get a straight move starting at 1s instead of the curved path.
                sequence.Insert(1f, itemView.Transform.DOMove(targetPosition, FLYING_TIME));
            }
            else
            {
                // CatmullRom path with a resolution of 10, running from 1s to 2s.
                sequence.Insert(FLYING_TIME, itemView.Transform.DOPath(animationPath, FLYING_TIME, PathType.CatmullRom, PathMode.Full3D, 10));
            }

            // Shrinks to 0.3 over the same second as the flight. The target's hit callback fires
            // when the shrink ends, at 2s.
            sequence.Insert(FLYING_TIME, itemView.Transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), FLYING_TIME).OnComplete(target.OnTargetHit));
            
            // Appended, so hiding starts only after the flight and shrink are done.
            sequence.Append(AnimatorUtils.GenerateContiniousDelayedCallSequence(0.01f, itemView.HideDuration, () =>
                {
                    itemView.Hide();
                }));
            
            sequence.OnComplete(() =>
            {
                // The view interface is cast to reach its GameObject, which is destroyed once
                // hiding completes.
                Destroy(((MonoBehaviour)itemView).gameObject);
            });

            dispatchedRewards.Add(item);
            
            sequenceReward.Insert(0, sequence);
        }

        // Removed after the loop so the list is not changed while it is being indexed.
        foreach (var dispatched in dispatchedRewards)
        {
            _allRewardItems.Remove(dispatched);
        }

        sequenceReward.OnComplete(() =>
        {
            IsAnimating = false;
            // RewardsDroppedCommand handles this event by removing the listed items from the
            // model's rewards.
            EventBus.Raise(new RewardsDroppedEvent(dispatchedRewards));

        });
    }
    
    /// <summary>
    /// Instantiates the prototype inactive, places and parents it, configures the view, then
    /// activates it. Scale is reset after SetParent because SetParent keeps the world transform,
    /// which can change the local scale.
    /// </summary>
    private IRewardItemView CreateItemView(RewardItem item, Vector3 itemStartPosition, Transform parent)
    {
        var instance = Instantiate(_projectileViewPrototype);
        instance.transform.position = itemStartPosition;
        instance.transform.SetParent(parent);
        instance.transform.localScale = Vector3.one;
        instance.SetActive(false);

        var itemView = instance.GetComponent<RewardItemView>();
        itemView.Init();
        itemView.Type = item.id;
        itemView.Count = item.quantity;
        itemView.Position = new Vector2(itemStartPosition.x, itemStartPosition.y);
        itemView.Size = new Vector2(.5f, .5f);
        itemView.Bind();
        itemView.SetActive(true);
        return itemView;
    }

    /// <summary>
    /// Rebuilt from scratch, adding every object carrying the drop-target tag.
    /// </summary>
    private void FillTargets()
    {
        _allTargets = new List<RewardDropTarget>();
        var detectedTargets = GameObject.FindGameObjectsWithTag(DROP_TARGET_TAG);
        foreach (var target in detectedTargets)
        {
            var targetView = target.GetComponent<RewardDropTarget>();
            _allTargets.Add(targetView);
        }
    }

    private void AddBankTarget()
    {
        // Does nothing if a bank target is already listed; otherwise it adds each tagged object
        // that reports being a bank target.
        if (_allTargets.Any(x => x.IsBankTarget()))
        {
            return;
        }
        
        var detectedTargets = GameObject.FindGameObjectsWithTag(DROP_TARGET_TAG);
        foreach (var target in detectedTargets)
        {
            var targetView = target.GetComponent<RewardDropTarget>();
            if (targetView.IsBankTarget())
            {
                _allTargets.Add(targetView);
            }
        }
    }

    /// <summary>
    /// Fixed layouts for one to five items. With the centre at (0,0), three items sit at (-220,0),
    /// (0,0) and (220,0). A fifth item adds a second row at y -170, placed at x ±110. Zero items,
    /// or more than five, leave the list empty.
    /// </summary>
    private void FillStartPositions()
    {
        _positionsToSpawn = new List<Vector3>();

        switch (_allRewardItems.Count)
        {
            case 1:
                _positionsToSpawn.Add(_centerOfView);
                break;

            case 2:
                _positionsToSpawn.Add(new Vector3(_centerOfView.x - OFFSET_110, _centerOfView.y, 0f));
                _positionsToSpawn.Add(new Vector3(_centerOfView.x + OFFSET_110, _centerOfView.y, 0f));
                break;

            case 3:
                _positionsToSpawn.Add(new Vector3(_centerOfView.x - OFFSET_220, _centerOfView.y, 0f));
                _positionsToSpawn.Add(_centerOfView);
                _positionsToSpawn.Add(new Vector3(_centerOfView.x + OFFSET_220, _centerOfView.y, 0f));
                break;

            case 4:
                _positionsToSpawn.Add(new Vector3(_centerOfView.x - OFFSET_220, _centerOfView.y, 0f));
                _positionsToSpawn.Add(_centerOfView);
                _positionsToSpawn.Add(new Vector3(_centerOfView.x + OFFSET_220, _centerOfView.y, 0f));
                _positionsToSpawn.Add(new Vector3(_centerOfView.x, _centerOfView.y - OFFSET_170, 0f));
                break;

            case 5:
                _positionsToSpawn.Add(new Vector3(_centerOfView.x - OFFSET_220, _centerOfView.y, 0f));
                _positionsToSpawn.Add(_centerOfView);
                _positionsToSpawn.Add(new Vector3(_centerOfView.x + OFFSET_220, _centerOfView.y, 0f));
                _positionsToSpawn.Add(new Vector3(_centerOfView.x - OFFSET_110, _centerOfView.y - OFFSET_170, 0f));
                _positionsToSpawn.Add(new Vector3(_centerOfView.x + OFFSET_110, _centerOfView.y - OFFSET_170, 0f));
                break;
        }
    }

    /// <summary>
    /// In Bank state every item goes to the bank target. Both lives items go to the fillLives
    /// target. Coins and tickets go to a target of their own type. Anything else goes to the target
    /// typed None. Find returns null when nothing matches.
    /// </summary>
    private RewardDropTarget GetTargetForCurrentItem(GeneralItemId searchId)
    {
        if (StateManager.Instance.currentState == StateType.Bank)
        {
            return _allTargets.Find(x => x.IsBankTarget());
        }

        // heart
        if (searchId == GeneralItemId.fillLives || searchId == GeneralItemId.infinityLives)
        {
            return _allTargets.Find(x => x.GetTargetType() == GeneralItemId.fillLives);
        }

        // items with their own target
        if (searchId == GeneralItemId.coin ||
            searchId == GeneralItemId.fillLives ||
            searchId == GeneralItemId.infinityLives ||
            searchId == GeneralItemId.Ticket)
        {
            return _allTargets.Find(x => x.GetTargetType() == searchId);
        }
        
        // for all other items to top score icon
        return _allTargets.Find(x => x.GetTargetType() == GeneralItemId.None);
    }
}
