/*
 * Exposes its label's text and its own GameObject's active state as properties.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Base.UI.Components
{
    [ExecuteInEditMode]
    public class BubbleCounter : MonoBehaviour
    {
        [SerializeField] 
        protected TextOverride _text;

        void Awake()
        {
           
        }

        /// <summary>
        /// With no label assigned, reads return an empty string and writes are dropped.
        /// </summary>
        public string Text
        {
            get
            {
                if (_text != null)
                {
                    return _text.text;
                }

                return string.Empty;
            }
            set
            {
                if (_text != null)
                {
                    _text.text = value;
                }
            }
        }

        public bool Active
        {
            // activeSelf ignores parents, so this can read true while an inactive parent keeps the
            // object hidden.
            get { return gameObject.activeSelf; }
            set
            {
                gameObject.SetActive(value);
            }
        }
    }
}
