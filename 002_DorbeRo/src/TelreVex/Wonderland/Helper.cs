using UnityEngine;

namespace TelreVex.Wonderland
{
    public static class Helper
    {
        /// <summary>
        /// Destroys the active children; inactive ones (templates kept under the root) stay.
        /// </summary>
        public static void ClearVisibleChildren(Transform root)
        {
            foreach (Transform child in root)
            {
                if (child.gameObject.activeSelf)
                {
                    Object.Destroy(child.gameObject);
                }
            }
        }

        /// <summary>
        /// A fill ratio from 0 to 1 as a whole percent, e.g. 0.456 gives "46%".
        /// </summary>
        public static string PercentToString(float progress)
        {
            return Mathf.RoundToInt(progress * 100) + "%";
        }
    }
}
