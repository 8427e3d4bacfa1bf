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
    }
}
