/*
 * Holds the visuals for a map info point node: a stored state, plus sprites and animator trigger
 * names set in the inspector that callers pass back into SetSprite and SetAnimationKey. Both
 * setters do nothing when their renderer or animator is not assigned.
 */
using System;
using Traveling.Managers.Map;
using Traveling.UI.Map.Core;
using UnityEngine;

namespace Traveling.UI.Map
{
    public sealed class MapInfoPointView : MapNodeView, IClickableMapNodeView, IPoolableMapNodeView
    {
        [SerializeField]
        [Header("Links")]
        private Animator _animator;

        [SerializeField]
        private SpriteRenderer _renderer;

        [SerializeField]
        [Header("Properties")]
        [Space]
        private SpritesProperties _sprites;

        [SerializeField]
        private AnimationKeysProperties animationKeys;

        private MapInfoPoint.States _state;


        public SpritesProperties Sprites => _sprites;
        public AnimationKeysProperties AnimationKeys => animationKeys;

        /// <summary>
        /// Only storage: changing State does not update the sprite or animation, so callers must
        /// apply those themselves.
        /// </summary>
        public MapInfoPoint.States State
        {
            get => _state;
            set => _state = value;
        }

        public void SetSprite(Sprite sprite)
        {
            if (_renderer != null) _renderer.sprite = sprite;
        }

        public void SetAnimationKey(string key)
        {
            // The key must match a trigger parameter in the Animator controller. A trigger stays
            // set until a transition consumes it.
            if (_animator != null) _animator.SetTrigger(key);
        }


        [Serializable]
        public class SpritesProperties
        {
            /// <summary>
            /// An unassigned sprite is null, and passing it to SetSprite leaves the renderer
            /// showing nothing.
            /// </summary>
            [SerializeField]
            private Sprite locked;

            [SerializeField]
            private Sprite opened;

            [SerializeField]
            private Sprite passed;

            public Sprite Locked => locked;
            public Sprite Opened => opened;
            public Sprite Passed => passed;
        }

        [Serializable]
        public class AnimationKeysProperties
        {
            /// <summary>
            /// These defaults only seed new components; values saved in the inspector replace them.
            /// </summary>
            [SerializeField]
            private string dropped = "Dropped";

            [SerializeField]
            private string idle = "Idle";

            [SerializeField]
            private string hidden = "Hidden";

            [SerializeField]
            private string locked = "Locked";

            [SerializeField]
            private string newInfo = "NewInfo";

            public string Dropped => dropped;
            public string Idle => idle;
            public string Hidden => hidden;
            public string Locked => locked;
            public string NewInfo => newInfo;
        }
    }
}
