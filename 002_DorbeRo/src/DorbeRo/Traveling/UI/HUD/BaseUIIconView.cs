/*
 * Frame for a HUD icon with an optional timer panel and a slot for inner content. Mediators put
 * content into innerContainer with SetContent and take it back with RemoveContent, and
 * GetContentView returns the stored component cast to the requested type. Clicks on the icon
 * button reach OnClick subscribers only while the component is enabled. Clear removes every
 * OnClick subscriber at once.
 */
using System;
using Base.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.Traveling.UI.HUD
{
    public class BaseUIIconView : MonoBehaviour
    {
        [SerializeField] private Transform innerContainer;
        [SerializeField] private GameObject timerPanel;
        [SerializeField] private TextOverride timer;
        [SerializeField] private ButtonBehaviour iconButton;

        private readonly OneListener _signalOnClick = new OneListener();

        public event Action OnClick
        {
            add => _signalOnClick.Add(value);
            remove => _signalOnClick.Remove(value);
        }

        /// <summary>
        /// Calls SetActive only when the state actually changes, so setting the same value
        /// repeatedly does nothing.
        /// </summary>
        public bool IconEnabled
        {
            set
            {
                if (gameObject.activeSelf != value)
                {
                    gameObject.SetActive(value);
                }
            }
        }

        /// <summary>
        /// Ignored while the timer panel is inactive, so callers must enable the panel before
        /// setting the text.
        /// </summary>
        public string TimerText
        {
            set
            {
                if (timerPanel.activeSelf)
                {
                    timer.text = value;
                }
            }
        }

        public bool TimerPanelEnabled
        {
            set
            {
                if (timerPanel.activeSelf != value)
                {
                    timerPanel.SetActive(value);
                }
            }
        }

        private GameObject Content { get; set; }
        private MonoBehaviour ContentView { get; set; }

        /// <summary>
        /// Reparents without keeping the world position, then resets local scale and position, so
        /// the content sits at the container's origin whatever its previous transform.
        /// </summary>
        public void SetContent(GameObject content, MonoBehaviour contentView)
        {
            Content = content;
            ContentView = contentView;
            content.transform.SetParent(innerContainer.transform, false);
            content.transform.localScale = Vector3.one;
            content.transform.localPosition = Vector3.zero;
            Content.SetActive(true);
        }

        /// <summary>
        /// Needs SetContent to have run first, because Content is null otherwise. It leaves the
        /// object inactive and unparented, and the caller owns the returned object.
        /// </summary>
        public GameObject RemoveContent()
        {
            Content.SetActive(false);
            Content.transform.SetParent(null);
            var go = Content;
            Content = null;
            return go;
        }

        public T GetContentView<T>() where T : MonoBehaviour
        {
            // Casting through object compiles for any T. A type mismatch throws
            // InvalidCastException at runtime.
            return (T) (object) ContentView;
        }

        private void OnEnable()
        {
            UIUtils.AddClickListener(iconButton, _signalOnClick);
        }

        private void OnDisable()
        {
            UIUtils.RemoveClickListener(iconButton, _signalOnClick);
        }

        /// <summary>
        /// Removes all subscribers, including any not added by the current mediator.
        /// </summary>
        public void Clear()
        {
            _signalOnClick.RemoveAll();
        }
    }
}
