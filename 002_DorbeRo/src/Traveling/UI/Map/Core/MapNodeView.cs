/*
 * Base for map node views. It keeps the GameObject's position at the centre of serialized bounds,
 * draws those bounds as an editor gizmo and can fill them from a SpriteRenderer.
 */
using UnityEngine;

namespace Traveling.UI.Map.Core
{
    public class MapNodeView : MonoBehaviour, IMapNodeView
    {
        [SerializeField]
        private Bounds _bounds = default;

        public virtual Bounds Bounds
        {
            get { return _bounds; }
            // Setting bounds also moves the object, so its position and the bounds centre stay
            // equal.
            set
            {
                _bounds = value;
                transform.position = _bounds.center;
            }
        }

        public bool IsActive
        {
            get { return gameObject.activeSelf; }
            set
            {
                // SetActive is called only when the state really changes.
                if (gameObject.activeSelf != value)
                {
                    gameObject.SetActive(value);
                }
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawWireCube(_bounds.center, _bounds.size);
        }

        /// <summary>
        /// Runs on Inspector edits and snaps the position to the edited bounds centre.
        /// </summary>
        protected virtual void OnValidate()
        {
            transform.position = _bounds.center;
        }
        
        /// <summary>
        /// Takes bounds from the first SpriteRenderer found, inactive children included; with none
        /// found the bounds stay as they were.
        /// </summary>
        protected virtual void Reset()
        {
            SpriteRenderer baseSpriteRenderer = GetComponentInChildren<SpriteRenderer>(true);
            if (baseSpriteRenderer != null)
            {
                _bounds = baseSpriteRenderer.bounds;
            }
            else
            {
                baseSpriteRenderer = GetComponent<SpriteRenderer>();
                if (baseSpriteRenderer != null)
                {
                    _bounds = baseSpriteRenderer.bounds;
                }
            }
        }
    }
}
