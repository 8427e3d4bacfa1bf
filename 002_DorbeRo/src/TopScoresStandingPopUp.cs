/*
 * Drives the standings pop-up. On Show it rebuilds one TopScoresStandingItemEntity per league
 * player, feeds them to a DynamicList through the IStore members, and may play a one-time
 * animation of the player's row moving from an old position to the current one. A pinned copy of
 * the player's row (the fake player view) appears when the real row scrolls out of view and glides
 * in Update toward the nearer of two pivots. _animationAfterUnlockComplete and the blocker image
 * keep the pinned view hidden and input blocked while the animation runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TelreVex.MagicBakery;
using TelreVex.MagicBakery.Extension;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TopScores;

public class TopScoresStandingPopUp : BehaviourPopUp, IStore
{
    [SerializeField]
    private string _timerFormat = "hh:mm:ss";

    [SerializeField]
    private ScrollRect _scroll;
    [SerializeField]
    private Transform _itemsRoot;
    [SerializeField]
    private Transform _canvasRoot;
    [SerializeField]
    private GraphicRaycaster _raycaster;
    [SerializeField]
    private Camera _popUpCamera;
    [SerializeField]
    private Image _blockerImage;
    [SerializeField]
    private GameObject _itemPrototype;
    [SerializeField]
    private TextMeshProUGUI _positionText;
    [SerializeField]
    protected TextMeshProUGUI _timerText;

    [SerializeField]
    [Header("Animations")]
    private float _scrollToOldPositionDuration = 0.5f;
    [SerializeField]
    private float _scrollToNewPositionDuration = 2f;
    [SerializeField]
    private float _playerItemMoveDuration = 0.5f;
    [SerializeField]
    private float _delayBeforeItemStartMove = 0.5f;

    [SerializeField]
    [Header("Common")]
    private DynamicList _container;
    [SerializeField]
    private Scrollbar _scrollbar;

    [SerializeField]
    [Header("Fake Item View")]
    private RectTransform _topFakeItemViewPivot;
    [SerializeField]
    private RectTransform _bottomFakeItemViewPivot;
    [SerializeField]
    private float _fakeItemViewMoveSpeed;

    /// <summary>
    /// These are the smallest delay and step length handed to AnimatorUtils for steps that only
    /// need to run a callback.
    /// </summary>
    private const float MinAnimDelay = 0.001f;
    private const float MinAnimDuration = 0.01f;

    /// <summary>
    /// Rows follow the order of the league's players and GetItem indexes this list by row. Show
    /// clears it before BindView refills it so rows are not appended twice.
    /// </summary>
    private readonly List<TopScoresStandingItemEntity> _entityList = new List<TopScoresStandingItemEntity>();

    /// <summary>
    /// -1 marks the position as not yet read; see Position.
    /// </summary>
    private int _playerPosition = -1;
    /// <summary>
    /// Compared with the player's current position, both to decide whether to animate and to find
    /// the row the animation starts from; nothing in this class reassigns it.
    /// </summary>
    private int _previousPlayerPosition = 50;
    private bool _playerItemIsUpper;
    private bool _playerItemIsLower;
    private int _prevIndex;
    private int _newIndex;
    private float _lastValue;
    /// <summary>
    /// False only while the unlock animation runs; UpdateFakeItemView keeps the pinned view hidden
    /// until it is true again.
    /// </summary>
    private bool _animationAfterUnlockComplete = true;

    private ITopScoresStandingItemView _fakePlayerView;
    private Vector2 _fakeItemViewInitialPosition;
    private Vector3 _fakeItemViewTargetPosition;

    protected ITopScoresModel Model => DependencyInjector.Resolve<ITopScoresModel>();

    /// <summary>
    /// Kept in PlayerPrefs so that the animation for one event id is not replayed, also across
    /// sessions; GetInt returns 0 when the key is absent.
    /// </summary>
    private long LastPositionAnimationEventId
    {
        get
        {
            return PlayerPrefs.GetInt("TS_STANDING_LAST_POSITION_ANIMATION_EVENT_ID");
        }
        set
        {
            PlayerPrefs.SetInt("TS_STANDING_LAST_POSITION_ANIMATION_EVENT_ID", (int) value);
        }
    }

    private long Position
    {
        get
        {
            // Read lazily on first use. If the model has no player yet, the league member flagged
            // IsCurrent is written back into Model.Player (SingleOrDefault throws if more than one
            // is flagged), and a missing player caches 0. Once set, the value is not re-read, even
            // on later Show calls.
            if (_playerPosition < 0)
            {
                Model.Player.Value = Model.Player.Value ?? 
                                     Model.League.Value.Players.Collection.SingleOrDefault(c=>c.IsCurrent.Value);
                _playerPosition = Model.Player.Value != null ? Model.Player.Value.Position.Value : 0;
            }
            return _playerPosition;
        }
    }

    private void Awake()
    {
        _fakeItemViewInitialPosition = _bottomFakeItemViewPivot.transform.position;
        _fakeItemViewTargetPosition = _fakeItemViewInitialPosition;
    }

    /// <summary>
    /// Looks up the current player's row by the cached Position on each access; it is null when no
    /// row has that position.
    /// </summary>
    TopScoresStandingItemEntity PlayerEntity => _entityList.SingleOrDefault(i => i.Position == Position);

    public override void Show()
    {
        EnabledPopUp();
        base.Show();

        _container.Storage = this;
        _blockerImage.raycastTarget = false;

        // Cleared because BindItemViews only appends. AnimatePosition then needs the rebuilt list,
        // so these calls must stay in this order.
        _entityList.Clear();

        BindView();
        AnimatePosition();

        SendAnalytics();

        // Places the pinned view for the starting scroll value before the listener takes over
        // scroll changes.
        OnScrollingValueChanged(_scrollbar.value);
        _scrollbar.onValueChanged.AddListener(OnScrollingValueChanged);

        OnScrollingValueChanged(_scrollbar.value);
    }

    public override void Hide()
    {
        base.Hide();

        // Drops every listener on the scrollbar, not just the one added in Show.
        _scrollbar.onValueChanged.RemoveAllListeners();
    }

    protected virtual void SendAnalytics()
    {
        AnalyticService.GoldenTicketWindowOpen(AnalyticsConstantEvents.TopScoresLocations.GoldenTicket);
    }

    protected virtual void BindView()
    {
        BindPosition();
        BindTimer();
        BindItemViews();

        // The pinned view is created lazily by UpdateFakeItemView, so on the first Show it does
        // not exist yet and is skipped here.
        if (_fakePlayerView != null)
        {
            _fakePlayerView.SetData(PlayerEntity);
        }
    }

    protected virtual void BindTimer()
    {
        TopScoresUtils.BindEventTimeLeft(_timerText, Model.EventExpirationTime.Value, _timerFormat);
    }

    protected virtual void BindPosition()
    {
        _positionText.text = Position.ToString();
    }

    protected virtual void BindItemViews()
    {
        if (Model.League.Value != null && Model.League.Value.Players.Collection != null)
        {
            foreach (var player in Model.League.Value.Players.Collection)
            {
                // Rewards are matched to the player by PositionId. With no match ChestId becomes
                // -1, and SingleOrDefault throws if two rewards share a position.
                var reward = Model.Rewards.Collection.SingleOrDefault(r => r.PositionId.Value == player.Position.Value);
                var entity = new TopScoresStandingItemEntity
                {
                    ChestId = (int)(reward?.ChestId.Value ?? -1),
                    Position = player.Position.Value,
                    TicketsCount = player.Tickets.Value,
                    IsActivePlayer = player.IsCurrent.Value
                };

                // Name and icon may arrive later through asynchronous callbacks, which write into
                // this same entity after it is already in the list.
                SetPlayerName(entity, player);
                SetPlayerIcon(entity, player);

                _entityList.Add(entity);
            }
        }
    }

    private void OnScrollingValueChanged(float value)
    {
        UpdateFakeItemView(value);
    }

    private void UpdateFakeItemView(float scrollValue)
    {
        // There is nothing to pin when the player has no row in the list.
        if (PlayerEntity == null)
        {
            return;
        }
        if (_fakePlayerView == null)
        {
            CreateFakePlayerItem();
        }
        // While the unlock animation is pending or running, the pinned view stays hidden so it
        // does not compete with the animated copy.
        if (IsNeedAnimateAfterUnlock || !_animationAfterUnlockComplete)
        {
            if (_fakePlayerView != null)
            {
                _fakePlayerView.Hide();
            }
            return;
        }
        UpdateFakeItemViewPosition();
        UpdateFakeItemViewAvailability(scrollValue);
    }

    private void UpdateFakeItemViewAvailability(float scrollValue)
    {
        // Skips while CanvasUpdateRegistry reports a layout or graphics rebuild, so visibility is
        // only checked outside a rebuild.
        var rebuidingLayout = CanvasUpdateRegistry.IsRebuildingLayout() ||
                              CanvasUpdateRegistry.IsRebuildingGraphics();
        if (rebuidingLayout)
        {
            return;
        }

        var containPlayerView = _container.VisibleCollection.ContainsKey((int)Position);
        // Acts only when the flag is out of step. A row that is on screen but still marked
        // detached is set back to attached and the list reloads at the current scroll value; an
        // off-screen row that is attached becomes detached.
        if (PlayerEntity.IsDetached == containPlayerView)
        {
            PlayerEntity.IsDetached = !containPlayerView;
            _container.ReloadData(true, scrollValue);
        }

        // Toggles the pinned view only when its state disagrees with the row: if it is visible
        // while the real row is on screen it is hidden, and if it is hidden while the row is off
        // screen it is shown. In both cases it first snaps to the last recorded row position, from
        // which Update lerps it.
        if (_fakePlayerView.IsVisible == containPlayerView)
        {
            _fakePlayerView.Transform.position = _fakeItemViewInitialPosition;
            if (!containPlayerView)
            {
                _fakePlayerView.Show();
            }
            else
            {
                _fakePlayerView.Hide();
            }
        }
    }

    private void UpdateFakeItemViewPosition()
    {
        // While the real row is visible its world position is recorded, so the pinned view starts
        // from where the row was last seen.
        if (_container.VisibleCollection.ContainsKey((int)Position))
        {
            var view = (ITopScoresStandingItemView)_container.VisibleCollection[(int)Position];
            _fakeItemViewInitialPosition = view.Transform.position;
        }
        var distanceUp = Vector3.Distance(_topFakeItemViewPivot.transform.position, _fakeItemViewInitialPosition);
        var distanceDown = Vector3.Distance(
            _bottomFakeItemViewPivot.transform.position,
            _fakeItemViewInitialPosition);
        // The target is whichever pivot is closer to that start, so a row last seen near the top
        // pins to the top pivot.
        if (distanceUp < distanceDown)
        {
            _fakeItemViewTargetPosition = _topFakeItemViewPivot.transform.position;
        }
        else
        {
            _fakeItemViewTargetPosition = _bottomFakeItemViewPivot.transform.position;
        }
    }

    protected virtual void AnimatePosition()
    {
        if (!IsNeedAnimateAfterUnlock)
        {
            return;
        }

        _animationAfterUnlockComplete = false;

        //deploy a blocker
        _blockerImage.raycastTarget = true;

        // define indexes and items            
        _prevIndex = _entityList.FindIndex(i => i.Position == _previousPlayerPosition );
        _newIndex = _entityList.FindIndex(i => i.Position == Position );
        // get item with previous position
        var previousItemEntity = _prevIndex >= 0 ? _entityList[_prevIndex] : null;
        // With no row at the previous position, or none at the current one below, the animation is
        // skipped but the event id is still saved so it is not retried.
        if (previousItemEntity == null)
        {
            _blockerImage.raycastTarget = false;
            _animationAfterUnlockComplete = true;
            LastPositionAnimationEventId = Model.EventId.Value;
            return;
        }
        // get item with new position
        var newItemEntity = _entityList.SingleOrDefault(i => i.Position == Position);

        if (newItemEntity == null)
        {
            _blockerImage.raycastTarget = false;
            _animationAfterUnlockComplete = true;
            LastPositionAnimationEventId = Model.EventId.Value;
            return;
        }

        // This copy of the player's row is used for the moving view and, at the end, for the
        // pinned view; IsDetached is cleared so the copy is drawn normally.
        TopScoresStandingItemEntity fakeEntity = (TopScoresStandingItemEntity)newItemEntity.Clone();
        fakeEntity.IsDetached = false;

        // Swaps everything except Position. While the animation plays, the row at the old position
        // shows the player's data and the player's new row shows the other entry; the final step
        // swaps them back.
        SwapItemViews(previousItemEntity, newItemEntity, false);

        var fakeItemView = CloneItemView(fakeEntity, _canvasRoot);
        fakeItemView.Hide();

        // animation        
        var sequence = DOTween.Sequence();

        // Converts positions into a normalized vertical scroll value where 1 is the top. With 50
        // rows, old position 50 gives index 49 and 1 - 49/49 = 0 (the bottom), and new position 10
        // gives 1 - 9/49 ≈ 0.82.
        var previousListPosition = _entityList[_prevIndex].Position - 1;
        var newListPosition = _entityList[_newIndex].Position - 1;
        int maxListCount = _entityList.Count - 1;
        float scrollOldPosition = 1 - (previousListPosition / (float) maxListCount) ;
        float scrollNewPosition = 1 - (newListPosition / (float) maxListCount) ;

        // scroll to the old position
        sequence.Append(
            DOVirtual.Float(
                _scroll.verticalNormalizedPosition,
                scrollOldPosition,
                _scrollToOldPositionDuration,
                val =>
                {
                    // Each tween step reloads the list at that scroll value instead of moving the
                    // ScrollRect directly.
                    _container.ReloadData(false, val);
                })
        );

        // place player's item at the previous player position
        sequence.Append(
            AnimatorUtils.GenerateContiniousDelayedCallSequence(MinAnimDelay, MinAnimDuration, () =>
            {
                // The lookup treats row index as position minus one. If that row is not shown, the
                // last visible view is used as the anchor.
                var previousFakeItemView = _container.GetShowedItem(_entityList[_prevIndex].Position - 1) ?? _container.VisibleCollection.Values.LastOrDefault();
                // Both rows are marked detached before the reload, then the moving copy is placed
                // over the old row and shown.
                previousItemEntity.IsDetached = true;
                newItemEntity.IsDetached = true;

                _container.ReloadData();
                fakeItemView.RectTransform.transform.position = previousFakeItemView.RectTransform.transform.position;
                fakeItemView.Show();
            }
            )
        );

        // new player's item is popuped
        sequence.Append(
            AnimatorUtils.GenerateContiniousDelayedCallSequence(MinAnimDelay, fakeItemView.PopUpDuration, () =>
            {
                fakeItemView.SetPopUp(true);
            })
        );
        // waiting some time before items go
        sequence.Append(
            AnimatorUtils.GenerateContiniousDelayedCallSequence(MinAnimDelay, _delayBeforeItemStartMove, () => { })
        );

        // make both items move in the scroll
        //previous item goes down
        //new item goes up
        sequence.Append(AnimatorUtils.GenerateContiniousDelayedCallSequence(MinAnimDelay, _playerItemMoveDuration, () =>
        {
            // The copy moves to the scroll rect's own position and waits there while the list
            // scrolls beneath it.
            Vector3 previousContentPosition = _scroll.transform.position;
            //NOTE: Not bind to Model position for prevent triggering bind view from changed model
            fakeItemView.RectTransform
                .DOMove(previousContentPosition, _playerItemMoveDuration)
                .SetEase(Ease.InOutQuad);

        }));

        // scroll to new position
        sequence.Append(
            DOVirtual.Float(
                0f,
                scrollNewPosition,
                _scrollToNewPositionDuration,
                val =>
                {
                    // This scroll is driven from 0 (the bottom) up to the new value, not from
                    // wherever the previous step left it.
                    _container.ReloadData(false, val);
                })
        );

        // new player's item return to the place.
        sequence.Append(
            AnimatorUtils.GenerateContiniousDelayedCallSequence(MinAnimDelay, _playerItemMoveDuration, () =>
            {
                // Uses the same fallback as before: the last visible view if the new row is not
                // shown.
                var newFakeItemView = _container.GetShowedItem(_entityList[_newIndex].Position - 1) ?? _container.VisibleCollection.Values.LastOrDefault();
                Vector3 newContentPosition = newFakeItemView.RectTransform.transform.position;
                fakeItemView.RectTransform
                    .DOMove(newContentPosition, _playerItemMoveDuration)
                    .SetEase(Ease.InOutQuad);
            })
        );

        // new player's item is lowered.
        sequence.Append(
            AnimatorUtils.GenerateContiniousDelayedCallSequence(MinAnimDelay, fakeItemView.PopUpDuration, () =>
            {
                fakeItemView.SetPopUp(false);
            })
        );

        // correct position and item
        sequence.Append(
            AnimatorUtils.GenerateContiniousDelayedCallSequence(MinAnimDelay, MinAnimDuration, () =>
            {
                // Restores normal drawing, hands the copy's data to the pinned view and swaps the
                // two rows back, all before the flag lets the pinned view reappear.
                previousItemEntity.IsDetached = false;
                newItemEntity.IsDetached = false;
                fakeItemView.Hide();
                if (_fakePlayerView != null)
                {
                    _fakePlayerView.SetData(fakeEntity);
                }
                // the data changed, but it doesn't look like it because of "_animationAfterUnlockComplete" is not true              
                SwapItemViews(newItemEntity, previousItemEntity, false);
                _container.ReloadData();
                _animationAfterUnlockComplete = true;
            })
        );

        // Each frame while the copy is visible, the row under its screen point lends its Position
        // to the copy, so the number on the moving copy counts through the rows it passes.
        sequence.OnUpdate(() =>
        {
            if (fakeItemView.IsVisible)
            {
                var currentPosition = fakeItemView.RectTransform.transform.position;
                var fakeViewScreenPoint = RectTransformUtility.WorldToScreenPoint(
                    _popUpCamera,
                    currentPosition
                );
                foreach (var item in _container.VisibleCollection.Values)
                {
                    var curItemView = item as TopScoresStandingItemView;
                    var rectangleContainsScreenPoint = RectTransformUtility.RectangleContainsScreenPoint(
                        item.RectTransform,
                        fakeViewScreenPoint,
                        _popUpCamera);
                    if (rectangleContainsScreenPoint)
                    {
                        fakeItemView.Data.Position = curItemView.Data.Position;
                        fakeItemView.Bind();
                        break;
                    }
                }
            }
        });

        // Input is unblocked only when the whole sequence ends.
        sequence.OnComplete(() =>
        {
            //turn the blocker of
            _blockerImage.raycastTarget = false;
        });

        // The event id is saved as soon as the sequence starts rather than when it completes, so
        // IsNeedAnimateAfterUnlock rejects this event on the next Show even if this run was cut
        // short.
        sequence.Play();

        // save animated event
        LastPositionAnimationEventId = Model.EventId.Value;
    }

    private bool IsNeedAnimateAfterUnlock
    {
        get
        {
            // Animates only when there is a player, this event id has not been animated yet, and
            // the player's position differs from _previousPlayerPosition.
            if (Model.Player == null || Model.Player.Value == null)
            {
                return false;
            }
            if (Model.EventId.Value == LastPositionAnimationEventId)
            {
                //Prevent animate if already viewed
                return false;
            }
            if (Model.Player.Value.Position.Value == _previousPlayerPosition)
            {
                //Case if player is same at league was unlocked
                return false;
            }
            return true;
        }
    }

    private ITopScoresStandingItemView CloneItemView(TopScoresStandingItemEntity itemView, Transform root)
    {
        var clone = CreateItemViewInstance(root);
        clone.SetIgnoreLayout(true);
        clone.SetData(itemView);
        clone.Show();
        return clone;
    }

    private void SwapItemViews(TopScoresStandingItemEntity first, TopScoresStandingItemEntity second, bool isSwapPosition = true)
    {
        // The clone is taken first because first is overwritten before second reads from it.
        var temp = (TopScoresStandingItemEntity)first.Clone();
        first.SetData(second, isSwapPosition);
        second.SetData(temp, isSwapPosition);
    }

    private void SetPlayerName(TopScoresStandingItemEntity entity, Player player)
    {
        if (player.IsFake.Value)
        {
            entity.Name = player.Name.Value;
        }
        else
        {
            // An id of "-1", "0" or empty, or no FacebookManager login, skips the lookup and uses
            // the stored name.
            if (player.Id.Value != "-1" && 
                player.Id.Value != "0" &&
                player.Id.Value != string.Empty &&
                FacebookManager.Instance.IsLoggedIn)
            {
                // Asynchronous: the callback sets the name, falling back to the stored name passed
                // through FromBase64 when the result is empty.
                FacebookManager.Instance.GetUserName(player.Id.Value, userName =>
                {
                    if (!string.IsNullOrEmpty(userName))
                    {
                        entity.Name = userName;
                    }
                    else
                    {
                        entity.Name = TopScoresUtils.FromBase64(player.Name.Value);
                    }
                });
            }
            else if (!string.IsNullOrEmpty(player.Name.Value))
            {
                // Stored names of real players go through FromBase64, fake players use theirs as
                // it is, and an empty name is copied unchanged.
                entity.Name = TopScoresUtils.FromBase64(player.Name.Value);
            }
            else
            {
                entity.Name = player.Name.Value;
            }
        }
    }

    private void SetPlayerIcon(TopScoresStandingItemEntity entity, Player player)
    {
        if (player.Id.Value != "-1" && 
            player.Id.Value != "0" &&
            player.Id.Value != string.Empty &&
            FacebookManager.Instance.IsLoggedIn)
        {
            // The avatar is set whenever loading finishes; without a usable id or login the icon
            // stays null.
            FacebookManager.Instance.LoadAvatar(player.Id.Value, (sprite, facebookId) =>
            {
                entity.Icon = sprite;
            });
        }
    }

    private ITopScoresStandingItemView CreateItemViewInstance(Transform root)
    {
        var go = Instantiate(_itemPrototype);
        go.transform.SetParent(root, false);
        return go.GetComponent<ITopScoresStandingItemView>();
    }

    private void CreateFakePlayerItem()
    {
        // Parented to the scroll viewport and started hidden; UpdateFakeItemViewAvailability
        // decides when it shows.
        _fakePlayerView = CloneItemView(PlayerEntity, _scroll.viewport.transform);
        _fakePlayerView.Hide();
        _fakePlayerView.SetContentVisible(true);
    }

    private void Update()
    {
        BindTimer();
        if (_fakePlayerView != null)
        {
            var currentPosition = _fakePlayerView.Transform.position;
            
            // Each frame it lerps a fraction Time.deltaTime * _fakeItemViewMoveSpeed of the
            // remaining distance and stops once within 0.03 units. At speed 10 and 0.02 s frames
            // it covers 20% of the gap per frame.
            if (_fakePlayerView.Transform.gameObject.activeSelf &&
                Vector3.Distance(currentPosition, _fakeItemViewTargetPosition) >= 0.03f)
            {
                _fakePlayerView.Transform.position = Vector3.Lerp(
                    currentPosition,
                    _fakeItemViewTargetPosition,
                    Time.deltaTime * _fakeItemViewMoveSpeed
                );
            }
        }
    }

    public void OnInfoClicked()
    {
        StateManager.Instance.ChangeState(StateType.TopScoresRules);
    }

    public int ChildCount()
    {
        // The row count comes from the league's players, the same collection BindItemViews reads
        // to fill _entityList.
        return Model.League.Value.Players.Collection.Count();
    }

    public IDynamicScrollItem GetItem(int index, bool forShow)
    {
        var entity = _entityList[index];
        // Pooled views get Row every time, but data and Show only when forShow is true.
        var itemViev = _container.GetPoolObject<TopScoresStandingItemView>(forShow);
        itemViev.Row = index;
        if (forShow)
        {
            itemViev.SetData(entity);
            itemViev.Show();
        }
        return itemViev;
    }

    public void UpdateItem(int row, IDynamicScrollItem item)
    {
    }

    public int Count => Model.League.Value.Players.Collection.Count();

    protected virtual void OnValidate()
    {
        // Editor-time helper that fills only references still unassigned, by fixed hierarchy paths
        // or by the first matching child component.
        if (_scroll == null)
        {
            _scroll = transform.FindChildComponentRecursive<ScrollRect>("Canvas/Popup/Holder/PlayersListPanel/Scroll View");
        }
        if (_itemsRoot == null)
        {
            _itemsRoot = transform.FindChildComponentRecursive<Transform>("Canvas/Popup/Holder/PlayersListPanel/Scroll View/Viewport/ContentHolder/Content");
        }
        if (_canvasRoot == null)
        {
            _canvasRoot = GetComponentInChildren<Canvas>().transform;
        }
        if (_raycaster == null)
        {
            _raycaster = GetComponentInChildren<GraphicRaycaster>();
        }
        if (_popUpCamera == null)
        {
            _popUpCamera = GetComponentInChildren<Camera>();
        }
        if (_blockerImage == null)
        {
            _blockerImage = transform.FindChildComponentRecursive<Image>("Canvas/Blocker");
        }
        if (_itemPrototype == null)
        {
            _itemPrototype = transform.FindChildGameObjectRecursive("Canvas/Popup/Templates/ItemView");
        }
        if (_positionText == null)
        {
            _positionText = transform.FindChildComponentRecursive<TextMeshProUGUI>("Canvas/Popup/Holder/PersonalPanel/Mask/Cup/GroupPositionText");
        }
        if (_timerText == null)
        {
            _timerText = transform.FindChildComponentRecursive<TextMeshProUGUI>("Canvas/Popup/Holder/PersonalPanel/Board/Timer/TimerText");
        }
    }
}
