/*
 * Extends ScrollRect for the vertical map. It caps scroll speed, makes deceleration depend on
 * speed through a curve, and reports when the content position passes thresholds inside an
 * episode's height. Each LateUpdate clamps velocity and sets decelerationRate before ScrollRect
 * applies inertia, then runs Check; drags also run Check with the drag delta. Lock events from
 * MapController and MapEpisode turn dragging and InteractionLocker off and on together.
 */
using TelreVex.Map;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollMap : ScrollRect, IEndDragHandler
{
    public delegate void EpisodeViewPointCrossed(bool isUp, int currEpisode);
    public delegate void EpisodeViewLostPointCrossed(bool isUp, int currEpisode);
    /// <summary>
    /// Both events carry a direction flag (true when the checked y is negative) and the episode
    /// index taken from the content's absolute y. They fire on every Check call whose condition
    /// holds, not only at the moment of crossing.
    /// </summary>
    public static event EpisodeViewPointCrossed OnEpisodeViewPointCrossed;
    public static event EpisodeViewLostPointCrossed OnEpisodeViewLostPointCrossed;

    [SerializeField] private float _maxVerticalScrollSpeed;
    [SerializeField] private float _decelerationPower;

    private VerticalLayoutGroup _verticalLayout;
    /// <summary>
    /// Maps a curve point, from 0 at top speed to 1 at standstill, to a value that is then divided
    /// by _decelerationPower.
    /// </summary>
    public AnimationCurve decelerationCurve;

    private float _episodeSize = 0.0f;
    
    public VerticalLayoutGroup verticalLayout
    {
        get
        {
            if (_verticalLayout == null)
            {
                _verticalLayout = content.GetComponent<VerticalLayoutGroup>();
            }

            return _verticalLayout;
        }
    }
    
    public float Spasing => verticalLayout.spacing;

    /// <summary>
    /// Computed once and cached while nonzero. With padding 0 it reduces to scaled height minus
    /// spacing: rate 0.5 and spacing 100 give 3840 * 0.5 - 100 = 1820 per episode. The last child
    /// of the content is not counted as an episode.
    /// </summary>
    public float EpisodeSize
    {
        get
        {
            if (_episodeSize.Equals(0))
            {
                var spacing = Mathf.Abs(content.GetComponent<VerticalLayoutGroup>().spacing);
                var episodeCount = content.childCount - 1;
               var padding = 0;
                var height = (3840f * MapController.Instance.EpisodeWidthScaleRate);
                var fullHeight = height * episodeCount - padding - spacing * episodeCount;
                
                _episodeSize = fullHeight / episodeCount;
            }

            return _episodeSize;
        }
    }

    public float maxVerticalScrollSpeed
    {
        get { return _maxVerticalScrollSpeed; }
        set { _maxVerticalScrollSpeed = value; }
    }

    public float decelerationPower
    {
        get { return _decelerationPower; }
        set { _decelerationPower = value; }
    }

    private bool _isScrollEnabled = true;
    
    #region API

    private void OnEnable()
    {
        base.OnEnable();
        MapController.OnStartLockMapScroll += DisableScroll;
        MapController.OnEndLockMapScroll += EnableScroll;
        MapEpisode.OnStartLockTap += DisableScroll;
        MapEpisode.OnEndLockTap += EnableScroll;
    }

    private void OnDisable()
    {
        base.OnDisable();
        MapController.OnStartLockMapScroll -= DisableScroll;
        MapController.OnEndLockMapScroll -= EnableScroll;
        MapEpisode.OnStartLockTap -= DisableScroll;
        MapEpisode.OnEndLockTap -= EnableScroll;
    }

    /// <summary>
    /// Runs before base.LateUpdate, so ScrollRect moves the content this frame with the clamped
    /// velocity and the new rate.
    /// </summary>
    public void LateUpdate()
    {
        SetDecelerationAndClampVelocity();
        base.LateUpdate();
    }

    /// <summary>
    /// Uses the same mapping as LateUpdate but takes the limit as a parameter; it also writes
    /// decelerationRate as a side effect.
    /// </summary>
    public float GetDecelerateBasedOnSpeed(float currentVelocity, float maxVelocity)
    {
        // velocity of mouse can be much higher
        var velocityClamped = Mathf.Clamp(currentVelocity, -maxVelocity, maxVelocity);
            
        // get a value between 0 and 1
        var curveX = MaxSpeedToPointOnCurve(Mathf.Abs(velocityClamped), 0, maxVelocity);

        decelerationRate = CurveToDecelerationRatio(curveX);
        return decelerationRate;
    }

    #endregion API

    private void SetDecelerationAndClampVelocity()
    {
        // Only the vertical velocity is clamped, to plus or minus _maxVerticalScrollSpeed; the
        // horizontal velocity is kept as is.
        var viewOffsetTransformedWhenScroll = _maxVerticalScrollSpeed;

        var newVelocity = new Vector2(velocity.x,
            Mathf.Clamp(velocity.y, -viewOffsetTransformedWhenScroll, viewOffsetTransformedWhenScroll));
        var curveX = MaxSpeedToPointOnCurve(Mathf.Abs(newVelocity.y), 0, viewOffsetTransformedWhenScroll);

        decelerationRate = CurveToDecelerationRatio(curveX);

        velocity = newVelocity;
        Check(velocity.y);
    }

    /// <summary>
    /// A linear map whose result falls as speed rises: value 500 with min 0 and max 2000 gives 1 -
    /// 500/2000 = 0.75.
    /// </summary>
    private float MaxSpeedToPointOnCurve(float value, float min, float max)
    {
        return 1 - (value - min) * 1f / (max - min);
    }

    private float CurveToDecelerationRatio(float pointOnCurve)
    {
        return decelerationCurve.Evaluate(pointOnCurve) / _decelerationPower;
    }

    /// <summary>
    /// While scrolling is disabled, the drag is dropped before ScrollRect sees it, so the content
    /// doesn't follow the pointer.
    /// </summary>
    public override void OnDrag(PointerEventData eventData)
    {
        if (!_isScrollEnabled) return;
        
        base.OnDrag(eventData);

        Check(eventData.delta.y);
    }

    /// <summary>
    /// The remainder keeps the sign of the position, so for a negative y it lies between
    /// -EpisodeSize and 0. With EpisodeSize 1820 and y at -3000, the remainder is -1180: below
    /// -509.6 (the 0.28 mark) but not below -1274 (the 0.7 mark). For a negative delta, only the
    /// lost-point event fires, with index (int)(3000/1820) = 1.
    /// </summary>
    public void Check(float y)
    {
        if (y < 0)
        {
            if ((content.anchoredPosition3D.y % EpisodeSize < -EpisodeSize * 0.7f) &&
                OnEpisodeViewPointCrossed != null)
            {
                OnEpisodeViewPointCrossed(true,
                    (int) (Mathf.Abs(content.anchoredPosition3D.y) / EpisodeSize));
            }
            
            if ((content.anchoredPosition3D.y % EpisodeSize < -EpisodeSize * 0.28f) &&
                OnEpisodeViewLostPointCrossed != null)
            {
                OnEpisodeViewLostPointCrossed(true,
                    (int)(Mathf.Abs(content.anchoredPosition3D.y) / EpisodeSize));
            }
        }
        else
        {
            if ((content.anchoredPosition3D.y % EpisodeSize > -EpisodeSize * 0.28f) &&
                OnEpisodeViewPointCrossed != null)
            {
                OnEpisodeViewPointCrossed(false,
                    (int)(Mathf.Abs(content.anchoredPosition3D.y) / EpisodeSize));
            }
            
            if ((content.anchoredPosition3D.y % EpisodeSize > -EpisodeSize * 0.7f) &&
                OnEpisodeViewLostPointCrossed != null)
            {
                OnEpisodeViewLostPointCrossed(false,
                    (int)(Mathf.Abs(content.anchoredPosition3D.y) / EpisodeSize));
            }
        }
    }

    /// <summary>
    /// Also disables interaction through InteractionLocker; EnableScroll reverses both.
    /// </summary>
    private void DisableScroll()
    {
        InteractionLocker.DisableInteraction();
        _isScrollEnabled = false;
    }

    private void EnableScroll()
    {
        InteractionLocker.EnableInteraction();
        _isScrollEnabled = true;
    }
}
