/*
 * Player marker on the travel map. It wraps an animator driven by triggers, an icon that shows a
 * given sprite or a fallback object when the sprite is null, and a particle object. It also stores
 * the ViewState its mediator last applied. Trigger names come from the inspector-editable
 * AnimationKeysProperties, which defaults to Idle, Fly and Activate.
 */
using System;
using Traveling.Managers.Map;
using Traveling.UI.Map.Core;
using UnityEngine;

namespace Traveling.UI.Map
{
    public sealed class MapPlayerView : MapNodeView, IMapNodeView, IPoolableMapNodeView
    {
        [HeaderAttribute("Links")]
        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private SpriteRenderer _socialIconRenderer;
        [SerializeField]
        private GameObject _socialIconObject;
        [SerializeField]
        private GameObject _fallbackIconObject;
        [SerializeField]
        private GameObject _psObject;

        [HeaderAttribute("Properties")]
        [SpaceAttribute]
        [SerializeField]
        private AnimationKeysProperties animationKeys;

        private MapPlayer.ViewStates _state;

        public MapPlayer.ViewStates State { get { return _state; } set { _state = value; } }
        public AnimationKeysProperties AnimationKeys { get { return animationKeys; } }
        public bool IsPsEnabled { set { _psObject.SetActive(value); } }

        public void SetSprite(Sprite sprite)
        {
            // A null sprite hides the social icon and shows the fallback object, and a non-null
            // sprite does the reverse; SetActive is called only when the active flag differs.
            bool sprite_null = sprite == null;
            _socialIconRenderer.sprite = sprite;

            if (_socialIconObject.activeSelf != !sprite_null)
                _socialIconRenderer.gameObject.SetActive(!sprite_null);
            if (_fallbackIconObject.activeSelf != sprite_null)
                _fallbackIconObject.SetActive(sprite_null);
        }

        public void SetAnimationKey(string key)
        {
            // All three triggers are cleared before the new one is set, so a trigger the animator
            // has not yet consumed cannot fire after a later state change.
            _animator.ResetTrigger(AnimationKeys.Idle);
            _animator.ResetTrigger(AnimationKeys.Fly);
            _animator.ResetTrigger(AnimationKeys.Activate);

            _animator.SetTrigger(key);
        }


        [Serializable]
        public class AnimationKeysProperties
        {
            [SerializeField]
            private string _idle = "Idle";
            [SerializeField]
            private string _fly = "Fly";
            [SerializeField]
            private string _activate = "Activate";

            public string Idle { get { return _idle; } }
            public string Fly { get { return _fly; } }
            public string Activate { get { return _activate; } }
        }
    }
}
