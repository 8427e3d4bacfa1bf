/*
 * Full-screen tutorial blocker made of a RawImage textured with a circle or rect mask, a blocker
 * button and a skip button. Highlighting runs through one of two pointer behaviours, enabled one
 * at a time. Which clicks get through is decided by the mask and cell raycast filters configured
 * here. Button clicks are wired on enable and reach subscribers through the ON_BLOCKER_CLICK and
 * ON_SKIP_CLICK listeners.
 */
using System;
using Base.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

namespace DorbeRo.UI.Tutorial
{
    public sealed class TutorialBlockView : TutorialView
    {
        [SerializeField] private Button _btnBlocker;
        [SerializeField] private RawImage _imgBlocker;

        [SerializeField] private PointOnTargetBehaviour _pointOnTargetBehaviour;
        [SerializeField] private PointOnTargetRectBehaviour _pointOnTargetRectBehaviour;

        [SerializeField] private RaycastOnTargetMask _raycastOnTargetMask;
        [SerializeField] private RaycastOnTargetCells _raycastOnTargetCells;

        [SerializeField] private Button _btnSkip;

        /// <summary>
        /// Indexed by the integer value of TutorialBlockMaskType, so it needs an entry for every
        /// mask type that gets set.
        /// </summary>
        [SerializeField] private Texture[] _maskTextures;
        private TutorialBlockMaskType _maskType;

        private readonly OneListener _onBlockerClickListener = new OneListener();
        private readonly OneListener _onSkipClickListener = new OneListener();

        public event Action ON_BLOCKER_CLICK
        {
            add { _onBlockerClickListener.Add(value); }
            remove { _onBlockerClickListener.Remove(value); }
        }
        public event Action ON_SKIP_CLICK
        { 
            add { _onSkipClickListener.Add(value); }
            remove { _onSkipClickListener.Remove(value); }
        }

        public Color Color
        {
            get { return _imgBlocker.color; }
            set { _imgBlocker.color = value; }
        }

        public float Alpha
        {
            get { return _imgBlocker.color.a; }
            set
            {
                var color = _imgBlocker.color;
                color.a = value;
                _imgBlocker.color = color;
            }
        }

        public TutorialBlockMaskType CurrentMaskType
        {
            set
            {
                // _maskType starts at the enum's default, so assigning that value first leaves the
                // texture set in the scene untouched.
                if (_maskType == value)
                {
                    return;
                }
                _maskType = value;
                var maskTypeId = (int)value;
                _imgBlocker.texture = _maskTextures[maskTypeId];
            }
        }

        public TargetProxy PointTarget
        {
            set
            {
                // Circle mode keeps only the circle pointer behaviour enabled.
                CurrentMaskType = TutorialBlockMaskType.Circle;
                _pointOnTargetRectBehaviour.enabled = false;
                _pointOnTargetBehaviour.enabled = true;
                _pointOnTargetBehaviour.Target = value;
            }
        }

        public void SetPointRectTarget(TargetProxy value)
        {
            CurrentMaskType = TutorialBlockMaskType.Rect;
            // Without a rect target, the circle pointer is re-enabled with whatever target it
            // already had. The rect pointer receives null, which zeroes its sizes.
            _pointOnTargetBehaviour.enabled = null == value;
            _pointOnTargetRectBehaviour.enabled = null != value;
            _pointOnTargetRectBehaviour.Target = value;
        }

        public RectTransform DetectTarget
        {
            set { _raycastOnTargetMask.Target = value; }
        }

        public bool IsExtendedVerification
        { 
            set { _raycastOnTargetMask.IsExtendedVerification = value; } 
        }

        public Point[] RaycastOnTargetCells
        {
            set { _raycastOnTargetCells.Target = value; }
        }

        public bool RaycastTarget
        {
            // Turning this off makes the blocker image skip raycasts entirely, so every click
            // passes it regardless of the filters.
            set { _imgBlocker.raycastTarget = value; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _btnBlocker.onClick.AddListener(_onBlockerClickListener.Invoke);
            _btnSkip.onClick.AddListener(_onSkipClickListener.Invoke);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // RemoveAllListeners drops every runtime listener on both buttons, not only the ones
            // added in OnEnable, and keeps enable/disable cycles from stacking handlers.
            _btnBlocker.onClick.RemoveAllListeners();
            _btnSkip.onClick.RemoveAllListeners();
        }
    }
}
