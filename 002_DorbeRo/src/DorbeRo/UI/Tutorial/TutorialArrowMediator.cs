/*
 * Mediator for the tutorial arrow view, shown as soon as it is mediated. It forwards rotation
 * settings and wraps a pointed-at component in a target proxy before handing it to the view.
 */
using UnityEngine;
using Utilities;

namespace DorbeRo.UI.Tutorial
{
    public sealed class TutorialArrowMediator : TutorialMediator<TutorialArrowView>
    {
        public TutorialArrowMediator() : base(isShowedOnStart: true)
        {
            
        }

        public float ArrowRotation
        {
            set { Target.ArrowRotation = value; }
        }

        public bool EnableAutoRotation
        {
            set { Target.EnableAutoRotation = value; }
        }

        public Component PointTarget
        {
            set { Target.PointTarget = GetTargetProxy(value); }
        }

        private TargetProxy GetTargetProxy(Component value)
        {
            // A null component yields a null proxy, which clears the arrow's target.
            if (null == value)
            {
                return null;
            }

            // UI objects carry a RectTransform and get the rect proxy; anything else is tracked
            // through its plain transform.
            var rectTransform = value.GetComponent<RectTransform>();
            if (null != rectTransform)
            {
                return new TargetRectTranformProxy(rectTransform);
            }
            return new TargetLocationTransformProxy(value.transform);
        }
    }
}
