/*
 * Positions and scales a coin reward item without any show or hide animation. Bind copies Position
 * into the serialized RectTransform's anchored position and Size into its local scale. Init,
 * DeInit, Show and Hide do nothing, and both durations are zero, so sequences that wait on them
 * add no extra time.
 */
using DorbeRo.Enums;
using DG.Tweening;
using UnityEngine;

public class RewardCoinItemView : MonoBehaviour, IRewardItemView
{
    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private RectTransform _rectTransform;

    [SerializeField]
    private string _mainTrigger = "coin_anim";

    [SerializeField]
    private string _defaultTrigger = "Entry";

    //IRewardItemView
    public Transform Transform => transform;
    /// <summary>
    /// Calls GetComponent on every access rather than returning the serialized _rectTransform
    /// field.
    /// </summary>
    public RectTransform RectTransform => GetComponent<RectTransform>();
    public GeneralItemId Type { get; set; }
    public int Count { get; set; }
    public Vector2 Position { get; set; }
    public Vector2 Size { get; set; }
    public bool IsActive => gameObject.activeSelf;
    public float ShowDuration => 0;
    public float HideDuration => 0;

    public void Init()
    {
    }

    public void DeInit()
    {
    }

    public void Show()
    {
    }

    public void Hide()
    {
    }

    public void Bind(bool ignoreBindPosition = false)
    {
        _rectTransform.anchoredPosition = Position;
        _rectTransform.transform.localScale = Size;
    }

    public void SetActive(bool state)
    {
        gameObject.SetActive(state);
    }

    private void OnDestroy()
    {
        // Kills any DOTween tweens targeting this transform, so none keep running on a destroyed
        // object.
        transform.DOKill();
    }
}
