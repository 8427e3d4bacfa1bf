/*
 * Shows one reward as an icon with a count label, animated through Animator triggers. Init caches
 * the RectTransform and Animator, and must run before Bind, Show or Hide. Bind then uses Type to
 * pick a sprite and a count format, Position to place the item and Size to scale it. Show and Hide
 * only fire triggers, while ShowDuration and HideDuration expose the matching clip lengths.
 * Callers use those lengths to know how long each animation takes.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardItemView : MonoBehaviour, IRewardItemView
{
    /// <summary>
    /// Inspector entry that pairs an item type with its icon sprite.
    /// </summary>
    [Serializable]
    private class ItemSpriteProperty
    {
        [SerializeField]
        private GeneralItemId _type;

        [SerializeField]
        private Sprite _sprite;

        public GeneralItemId Type => _type;
        public Sprite Sprite => _sprite;
    }

    [SerializeField]
    private List<ItemSpriteProperty> _spriteProperties;

    [SerializeField]
    private Image _rewardIcon;

    [SerializeField]
    private TextMeshProUGUI _countText;

    [SerializeField]
    private AnimationClip _showClip;

    [SerializeField]
    private AnimationClip _hideClip;


    private RectTransform _rectTransform;
    private Animator _animator;

    [SerializeField]
    private string _showAnimTrigger = "OnShow";
    [SerializeField]
    private string _hideAnimTrigger = "OnHide";

    //IRewardItemView
    public Transform Transform => transform;
    public RectTransform RectTransform => _rectTransform;
    public GeneralItemId Type { get; set; }
    public int Count { get; set; }
    public Vector2 Position { get; set; }
    public Vector2 Size { get; set; }
    public bool IsActive => gameObject.activeSelf;
    /// <summary>
    /// Clip lengths in seconds, which a caller can use to wait for the triggered animation to
    /// finish.
    /// </summary>
    public float ShowDuration => _showClip.length;
    public float HideDuration => _hideClip.length;


    public void Init()
    {
        _rectTransform = GetComponent<RectTransform>();
        _animator = GetComponent<Animator>();
    }

    public void DeInit()
    {
        _rectTransform = null;
    }

    public void Show()
    {
        // `this != null` uses Unity's overloaded equality, so a destroyed view skips the trigger
        // instead of throwing.
        if (this != null && gameObject != null && _animator != null)
        {
            _animator.SetTrigger(_showAnimTrigger);
        }
    }

    public void Hide()
    {
        if (this != null && gameObject != null && _animator != null)
        {
            _animator.SetTrigger(_hideAnimTrigger);
        }
    }

    public void Bind(bool ignoreBindPosition = false)
    {
        // The first entry with a matching type wins. When nothing matches, the icon keeps whatever
        // sprite it already had.
        var spriteProperty = _spriteProperties.FirstOrDefault(s => s.Type == Type);
        if (spriteProperty != null)
            _rewardIcon.sprite = spriteProperty.Sprite;

        // Passing true leaves the current anchored position untouched; only the scale and label
        // are refreshed.
        if (!ignoreBindPosition)
            _rectTransform.anchoredPosition = Position;

        // Size becomes the local scale, and the Vector2 to Vector3 conversion sets z to 0.
        _rectTransform.transform.localScale = Size;

        // Coins go through Helper.GameMoneyToString and the four infinity types through
        // IntOptions.ToStringTimeFormat. Any other type shows a multiplier, for example Count 3
        // gives "x3".
        if (Type == GeneralItemId.coin)
            _countText.text = Helper.GameMoneyToString(Count);
        else if (Type == GeneralItemId.infinityLives || 
                    Type == GeneralItemId.infinityBombBooster || 
                    Type == GeneralItemId.infinityLineBooster ||
                    Type == GeneralItemId.infinityColorBombBooster
                    )
            _countText.text = IntOptions.ToStringTimeFormat(Count);
        else
            _countText.text = string.Format("x{0}", Count);
    }

    public void SetActive(bool state)
    {
        gameObject.SetActive(state);
    }

    private void OnDestroy()
    {
        transform.DOKill();
    }
}
