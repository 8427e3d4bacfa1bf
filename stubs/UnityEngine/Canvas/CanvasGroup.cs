// Stand-in for UnityEngine.CanvasGroup (Unity UI): alpha, interactable and raycast blocking for a UI subtree; selectables and raycasts read them from their parents.
namespace UnityEngine
{
    public sealed partial class CanvasGroup : Behaviour
    {
        private float _alpha = 1f;
        public float alpha { get => _alpha; set => _alpha = Mathf.Clamp01(value); }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }

        /// <summary>Walks the groups from the object up: a group that is off (or turned off) stops interaction; ignoreParentGroups ends the walk.</summary>
        internal static bool Allows(GameObject go, System.Func<CanvasGroup, bool> flag)
        {
            for (var t = go.transform; t != null; t = t.parent)
                foreach (var g in t.gameObject.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!flag(g)) return false;
                    if (g.ignoreParentGroups) return true;
                }
            return true;
        }

        internal static float InheritedAlpha(GameObject go)
        {
            float a = 1f;
            for (var t = go.transform; t != null; t = t.parent)
                foreach (var g in t.gameObject.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    a *= g.alpha;
                    if (g.ignoreParentGroups) return a;
                }
            return a;
        }
    }
}
