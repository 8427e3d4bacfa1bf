/*
 * Chest node view that exposes the three chest sprites. It also has setters the chest mediator
 * uses to swap the base sprite, hide it and delay the animator's start.
 */
using System;
using DG.Tweening;
using Traveling.UI.Map.Core;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Traveling.UI.Map
{
    public sealed class MapChestView : MapNodeView, IClickableMapNodeView, IPoolableMapNodeView
    {
        [Header("Links")]
        [SerializeField]
        private SpriteRenderer _baseSpriteRenderer = default;
        
        [SerializeField]
        private Animator _animator = default;
        
        [SerializeField]
        [Header("Chest sprites")]
        [Space]
        private Sprite _goldenSprite = default;
        
        [SerializeField]
        private Sprite _silverSprite = default;
        
        [SerializeField]
        private Sprite _woodSprite = default;
        
        private Sequence _sequence;

        protected override void OnValidate()
        {
            base.OnValidate();
            // Needs a direct child named BaseSprite when the renderer is left unassigned in the
            // Inspector.
            if (_baseSpriteRenderer == null)
            {
                _baseSpriteRenderer = transform.Find("BaseSprite").GetComponent<SpriteRenderer>();
            }
        }

        public Sprite GoldenSprite => _goldenSprite;

        public Sprite SilverSprite => _silverSprite;

        public Sprite WoodSprite => _woodSprite;

        public Sprite Sprite
        {
            // The setter does nothing when no renderer is assigned or the renderer has been
            // destroyed.
            set
            {
                if (_baseSpriteRenderer)
                {
                    _baseSpriteRenderer.sprite = value;
                }
            }
        }

        public bool RendererEnabled
        {
            set
            {
                if (_baseSpriteRenderer)
                {
                    _baseSpriteRenderer.enabled = value;
                }
            }
        }

        public float AnimationOffset
        {
            // Disables the animator and turns it back on after value seconds through a DOTween
            // delayed call, so chests given different offsets animate out of step. Example: an
            // offset of 0.3 starts the animation 0.3 seconds later.
            set
            {
                _animator.enabled = false;

                DOVirtual.DelayedCall(value, () => _animator.enabled = true);
            }
        }
    }
}
