using UnityEngine;

namespace Traveling.UI
{
    /// <summary>
    /// Base for debug sub-panel views, which are shown and hidden by toggling their GameObject.
    /// </summary>
    public abstract class DebugSubPanelView : MonoBehaviour
    {
        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
