/*
 * Holds per-object settings as public fields, with at most one instance allowed on a GameObject;
 * the component has no logic of its own.
 */
using UnityEngine;

namespace Base.UI.Components
{
    [DisallowMultipleComponent]
    public class RtlLayoutSettings : MonoBehaviour
    {
        public bool           Untransformable;
        public bool           ResetTransformable;
        public bool           Unflippable;
        public bool           DontPropagate;
        public bool           TextUnchangeable;
        public float          MaxTextWidth;
        public RuntimeAnimatorController AnimatorController;
        public bool           DoTheTrickWithHorizontalScrollbar;
    }
}
