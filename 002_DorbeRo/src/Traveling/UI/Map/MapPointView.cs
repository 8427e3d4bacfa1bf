/*
 * Level point on the travel map: shows a sprite, a number label and up to as many stars as the
 * inspector list holds, and plays animator states by name. SetStarsCount enables the first count
 * stars, gathers them into _activeStars and calls UpdateStarsAngles. UpdateStarsAngles rotates
 * each active star so that the group fans out evenly, shifted by _starsRotationOriginZ. Sprites
 * and animation state names sit in serializable property classes with inspector defaults.
 */
using System;
using System.Collections.Generic;
using TMPro;
using Traveling.Managers.Map;
using Traveling.UI.Map.Core;
using UnityEngine;

namespace Traveling.UI.Map
{
    public sealed class MapPointView : MapNodeView, IClickableMapNodeView, IMapNodeView, IPoolableMapNodeView
    {
        [HeaderAttribute("Links")]
        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private SpriteRenderer _renderer;
        [SerializeField]
        private TextMeshPro _text;
        [SerializeField]
        private List<StarProperties> _stars;
        
        [SpaceAttribute]
        [HeaderAttribute("Properties")]
        [SerializeField]
        private SpritesProperties _sprites;
        [SerializeField]
        private AnimationsProperties _animations;
        /// <summary>
        /// Subtracted from every star angle, which shifts the centre of the fan.
        /// </summary>
        [SerializeField]
        private float _starsRotationOriginZ;
        /// <summary>
        /// Spacing in degrees between neighbouring active stars.
        /// </summary>
        [SerializeField]
        private int _arcAngle;
        
        /// <summary>
        /// Rebuilt on each SetStarsCount call; it holds only the enabled stars, in list order.
        /// </summary>
        private readonly List<StarProperties> _activeStars = new List<StarProperties>();

        
        
        public MapPoint.ViewStates State { get; set; }
        public SpritesProperties Sprites { get { return _sprites; } }
        public AnimationsProperties Animations { get { return _animations; } }
        public List<StarProperties> Stars { get { return _stars; } }



        public void SetSprite(Sprite sprite)
        {
            _renderer.sprite = sprite;
        }
        public void SetText(string text)
        {
            _text.text = text;
        }
        public void SetAnimationKey(string key)
        {
            // Animator.Play switches straight to the named state rather than going through a
            // trigger.
            _animator.Play(key);
        }


        /// <summary>
        /// A count of zero or below disables every star, and a count above the list size enables
        /// all of them.
        /// </summary>
        public void SetStarsCount(int count)
        {
            _activeStars.Clear();

            for (var i = 0; i < _stars.Count; i++)
            {
                var isEnabled = i < count;
                var starProperties = _stars[i];

                // enabled is written only when it differs.
                if (starProperties.SpriteRenderer.enabled != isEnabled)
                    starProperties.SpriteRenderer.enabled = isEnabled;

                if (isEnabled)
                    _activeStars.Add(starProperties);
            }

            UpdateStarsAngles();
        }

        private void UpdateStarsAngles()
        {
            // Example: arc 20 with three stars and origin 0 gives a total of 40, a half of 20 and
            // angles 20, 0 and -20; origin 10 shifts these to 10, -10 and -30. Dividing by 2f
            // keeps odd totals exact: arc 15 with two stars gives 7.5 and -7.5.
            var totalArcOffset = _arcAngle * (_activeStars.Count - 1);
            var halfArcOffset = totalArcOffset / 2f;

            for (var i = 0; i < _activeStars.Count; i++)
            {
                float angle = 0;
                angle -= _starsRotationOriginZ;
                angle += halfArcOffset;
                angle -= i * _arcAngle;
                _activeStars[i].Transform.localRotation = Quaternion.Euler(0, 0, angle);
            }
        }


        [Serializable]
        public class SpritesProperties
        {
            [SerializeField]
            private Sprite locked;
            [SerializeField]
            private Sprite opened;
            [SerializeField]
            private Sprite passed;

            public Sprite Locked { get { return locked; } }
            public Sprite Opened { get { return opened; } }
            public Sprite Passed { get { return passed; } }
        }
        [Serializable]
        public class AnimationsProperties
        {
            [SerializeField]
            private string appear = "Dropped";
            [SerializeField]
            private string showed = "Idle";
            [SerializeField]
            private string hidden = "Hidden";
            [SerializeField]
            private string open = "Locked";

            public string Appear { get { return appear; } }
            public string Showed { get { return showed; } }
            public string Hidden { get { return hidden; } }
            public string Open { get { return open; } }
        }
        [Serializable]
        public class StarProperties
        {
            [SerializeField]
            private Transform _transform;
            [SerializeField]
            private SpriteRenderer _spriteRenderer;

            /// <summary>
            /// Lets code build a star entry; entries set up in the inspector are filled through the
            /// serialized fields instead.
            /// </summary>
            public StarProperties(Transform transform, SpriteRenderer spriteRenderer)
            {
                _transform = transform;
                _spriteRenderer = spriteRenderer;
            }

            public Transform Transform { get { return _transform; } }
            public SpriteRenderer SpriteRenderer { get { return _spriteRenderer; } }
        }
    }
}
