/*
 * View for the hill climb map that owns the point views, the open and closed chest sprites and the
 * click on the chest. A mouse release on this object's collider is forwarded to the ClickOnChest
 * listeners. The player icon is parented under this map.
 */
using System;
using UnityEngine;

namespace Traveling.HillClimb
{
    public class HillClimbMapView : MonoBehaviour
    {
        [SerializeField] 
        private HillClimbMapPointView[] levelPoints;
        
        [SerializeField] 
        private GameObject openChestSprite;
        
        [SerializeField] 
        private GameObject closedChestSprite;

        private readonly OneListener _chestClick = new OneListener();
        
        public event Action ClickOnChest
        {
            add => _chestClick.Add(value);
            remove => _chestClick.Remove(value);
        }
        
        private void OnMouseUp()
        {
            _chestClick.Invoke();
        }
        
        /// <summary>
        /// Fixes how many point mediators the map mediator creates.
        /// </summary>
        public int PointsCount => levelPoints.Length;

        public bool ChestOpen
        {
            // Keeps exactly one of the two chest sprites active.
            set
            {
                openChestSprite.SetActive(value);
                closedChestSprite.SetActive(!value);
            }
        }

        public void AttachPlayerIcon(GameObject icon)
        {
            // Keeps the icon's local transform rather than its world position, and makes it the
            // last child.
            icon.transform.SetParent(transform, false);
            icon.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Plain array indexing, so a number outside 0 to PointsCount - 1 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public HillClimbMapPointView GetPointView(int number) => levelPoints[number];
    }
}
