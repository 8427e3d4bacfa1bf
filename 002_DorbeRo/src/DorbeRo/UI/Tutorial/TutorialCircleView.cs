/*
 * Tutorial circle whose button click is re-raised as BTN_CLICKED. Its setters size it, place it
 * and toggle raycasting on its own RectTransform and Image.
 */
using System;
using Base.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.Tutorial
{
    public sealed class TutorialCircleView : Core.BehaviourComponent
    {
        [SerializeField] private Button _btnAction;

        private readonly OneListener _btnClickedListener = new OneListener();

        public event Action BTN_CLICKED
        {
            add { _btnClickedListener.Add(value); }
            remove { _btnClickedListener.Remove(value); }
        }

        public float Size
        {
            // Both sides get the same value, so the circle stays square; sizeDelta equals the
            // drawn size only when the anchors coincide.
            set { GetComponent<RectTransform>().sizeDelta = new Vector2(value, value); }
        }

        public Vector2 AnchoredPosition
        {
            get { return GetComponent<RectTransform>().anchoredPosition; }
            set { GetComponent<RectTransform>().anchoredPosition = value; }
        }

        /// <summary>
        /// World-space position, unlike AnchoredPosition, which is relative to the anchors.
        /// </summary>
        public Vector3 Position
        {
            set { transform.position = value; }
        }

        public bool RaycastTarget
        {
            set { GetComponent<Image>().raycastTarget = value; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _btnAction.onClick.AddListener(_btnClickedListener.Invoke);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Removes every runtime listener, so each enable leaves exactly one handler.
            _btnAction.onClick.RemoveAllListeners();
        }
    }
}
