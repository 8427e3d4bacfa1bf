using UnityEngine;

namespace DorbeRo.Match2Editor
{
    /// <summary>
    /// The level editor's selection: the palette item picked last (put on the cells clicked
    /// next) and the name of the level config being edited, "Episode_{episode}_{level}" with a
    /// zero-based level, or null while none is open.
    /// </summary>
    public class EditorController : MonoBehaviour
    {
        public static string currentConfigName;

        public PreferencesTakeItemBase selectItem { get; private set; }

        /// <summary>
        /// Moves the focus frame from the item picked before to this one.
        /// </summary>
        public void SetCurrent(PreferencesTakeItemBase item)
        {
            if (selectItem != null && selectItem.focus != null)
            {
                selectItem.focus.enabled = false;
            }

            selectItem = item;

            if (selectItem != null && selectItem.focus != null)
            {
                selectItem.focus.enabled = true;
            }
        }
    }
}
