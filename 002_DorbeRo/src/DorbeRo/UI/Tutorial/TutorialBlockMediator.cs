/*
 * Mediates the full-screen tutorial blocker, which stays hidden until shown. It re-raises the
 * view's blocker and skip clicks through its own listeners, so subscribers attach to the mediator
 * rather than to the view. It also turns components into what the view needs: target proxies for
 * the circle or rect highlight, a RectTransform for the click hole, or cells for pass-through.
 */
using System;
using Base.Managers;
using Base.Utilities;
using UnityEngine;
using DorbeRo.Managers;
using Utilities;

namespace DorbeRo.UI.Tutorial
{
    public sealed class TutorialBlockMediator : TutorialMediator<TutorialBlockView>
    {
        private readonly OneListener _onBlockerClickListener = new OneListener();
        private readonly OneListener _onSkipClickListener = new OneListener();

        public TutorialBlockMediator() : base(isShowedOnStart: false)
        {
        }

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

        public override void Mediate(object value)
        {
            // base.Mediate assigns Target, so it must run before the linking and subscribing
            // below.
            base.Mediate(value);

            // Linked through LinkUIKey so that base.UnMediate unlinks it.
            LinkUIKey(UILinkKey.TutorialBlockView, Target);
          
            Target.ON_BLOCKER_CLICK += _onBlockerClickListener.Invoke;
            Target.ON_SKIP_CLICK += _onSkipClickListener.Invoke;
        }

        public override void UnMediate()
        {
            // The base unlink runs first; Target is still set, so the handlers can be detached
            // afterwards.
            base.UnMediate();

            Target.ON_BLOCKER_CLICK -= _onBlockerClickListener.Invoke;
            Target.ON_SKIP_CLICK -= _onSkipClickListener.Invoke;
        }

        public float Alpha
        {
            get { return Target.Alpha; }
            set { Target.Alpha = value; }
        }

        public TutorialBlockMaskType CurrentMaskType
        {
            set { Target.CurrentMaskType = value; }
        }

        public Component PointTarget
        {
            set { Target.PointTarget = GetTargetProxy(value); }
        }

        public void SetPointRectTarget(Component value)
        {
            // A null value makes the view fall back to its circle pointer behaviour.
            Target.SetPointRectTarget(GetTargetProxy(value));
        }

        public Component DetectTarget
        {
            set
            {
                // A component without a RectTransform, like a null one, clears the mask filter,
                // which then blocks everywhere.
                var target = null == value ? null : value.GetComponent<RectTransform>();
                Target.DetectTarget = target;
            }
        }

        public Point[] DetectTargetCells
        {
            set { Target.RaycastOnTargetCells = value; }
        }

        /// <summary>
        /// Same proxy choice as in TutorialArrowMediator: owners of a RectTransform get the rect
        /// proxy, others are tracked by their transform.
        /// </summary>
        private TargetProxy GetTargetProxy(Component value)
        {
            if (null == value)
            {
                return null;
            }

            var rectTransform = value.GetComponent<RectTransform>();
            if (null != rectTransform)
            {
                return new TargetRectTranformProxy(rectTransform);
            }
            return new TargetLocationTransformProxy(value.transform);
        }
    }
}
