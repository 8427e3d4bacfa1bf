/*
 * Single postcard tile. SetData stores the Id, switches between the preview and lock visuals and
 * assigns the async preview sprite. A click on the root button raises OPEN with the stored Id
 * while the tile is enabled.
 */
using System;
using Base.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Traveling.UI.Windows
{
    public class PostcardView : MonoBehaviour
    {
        [SerializeField]
        private ButtonBehaviour _rootButton;
        [SerializeField]
        private ImageOverride _previewImage;
        
        [SerializeField] 
        private GameObject _previewContainer;
        
        [SerializeField]
        private GameObject _lockObject;

        private readonly OneListener<string> _openListener = new OneListener<string>();

        public event Action<string> OPEN
        {
            add { _openListener.Add(value); }
            remove { _openListener.Remove(value); }
        }

        private string Id { get; set; }

        private AsyncSprite PreviewAsyncSprite
        {
            set { _previewImage.AsyncSprite = value; }
        }

        /// <summary>
        /// Locked hides the preview container and shows the lock object, and unlocked does the
        /// reverse. Each SetActive runs only when the state differs; for example, IsLocked = true
        /// on a visible preview deactivates the preview and activates the lock.
        /// </summary>
        private bool IsLocked
        {
            set
            {
                if (_previewContainer.activeSelf != !value)
                {
                    _previewContainer.SetActive(!value);
                }
                
                if (_lockObject.activeSelf != value)
                {
                    _lockObject.SetActive(value);
                }
            }
        }

        private void OnEnable()
        {
            // Click wiring follows the enable state, so a disabled tile raises nothing.
            UIUtils.AddClickListener(_rootButton, OnOpenClicked);
        }

        private void OnDisable()
        {
            UIUtils.RemoveClickListener(_rootButton, OnOpenClicked);
        }

        private void OnOpenClicked()
        {
            _openListener.Invoke(Id);
        }

        public void SetData(PostcardEntity data)
        {
            Id = data.Id;
            IsLocked = data.IsLocked;
            PreviewAsyncSprite = data.PreviewSprite;
        }

        public void Clear()
        {
        }
    }
}
