/*
 * Thin view that passes arrow rotation, auto-rotation, the target proxy and a forced alpha
 * straight to the serialized ArrowOnTargetBehaviour. It also reports whether that behaviour sees
 * its target out of bounds.
 */
using UnityEngine;

namespace DorbeRo.UI.Tutorial
{
    public sealed class TutorialArrowView : TutorialView
    {
        [SerializeField] private ArrowOnTargetBehaviour _arrowOnTargetBehaviour;

        public float ArrowRotation
        {
            set { _arrowOnTargetBehaviour.ArrowRotation = value; }
        }

        public bool EnableAutoRotation
        {
            get { return _arrowOnTargetBehaviour.AutoRotate; }
            set { _arrowOnTargetBehaviour.AutoRotate = value; }
        }

        public TargetProxy PointTarget
        {
            set { _arrowOnTargetBehaviour.Target = value; }
        }

        public bool IsOutOfBounds
        {
            get { return _arrowOnTargetBehaviour.IsOutOfBounds; }
        }

        public float Alpha
        {
            set { _arrowOnTargetBehaviour.ForceSetAlpha(value); }
        }
    }
}
