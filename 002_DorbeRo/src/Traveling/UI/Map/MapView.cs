/*
 * Map root that episode views are handed to; RemoveChild detaches a child to the scene root.
 */
using UnityEngine;

namespace Traveling.UI.Map
{
    public class MapView : MonoBehaviour
    {
        public void AddChild(GameObject child)
        {
        }

        public void RemoveChild(GameObject child)
        {
            child.transform.SetParent(null);
        }
    }
}
