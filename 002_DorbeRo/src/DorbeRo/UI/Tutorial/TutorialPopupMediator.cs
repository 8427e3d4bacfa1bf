/*
 * Mediates the tutorial popup, which stays hidden until shown. Mediate subscribes to the view's
 * click and registers the popup button under TutorialContinueButton; UnMediate undoes both.
 * SetData copies an entity's text, button label, button state and placement onto the view, turning
 * the placement into a local y from a fixed table.
 */
using System;
using System.Collections.Generic;
using Base.Managers;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.UI.Tutorial;
using Utilities;

namespace DorbeRo.UI.Tutorial
{
    public sealed class TutorialPopupMediator : TutorialMediator<TutorialPopupView>
    {
        /// <summary>
        /// The base class's link manager is private, so it is injected again here.
        /// </summary>
        [Injection.Inject] private UILinkStorageManager _uiLinkStorageManager;

        private readonly OneListener _clickListener = new OneListener();

        private readonly Dictionary<PopupPosition, float> _positions = new Dictionary<PopupPosition, float>();

        public TutorialPopupMediator() : base(isShowedOnStart: false)
        {
            _positions.Clear();
            // Local y offsets are Top 600, Center 108 and Bottom -600; the popup's x and z stay as
            // they are.
            _positions.Add(PopupPosition.Top, 600f);
            _positions.Add(PopupPosition.Center, 108f);
            _positions.Add(PopupPosition.Bottom, -600f);
        }

        public event Action CLICK
        {
            add { _clickListener.Add(value); }
            remove { _clickListener.Remove(value); }
        }

        public override void Mediate(object value)
        {
            base.Mediate(value);
            Target.CLICK += _clickListener.Invoke;
            // Linked directly rather than through LinkUIKey, so UnMediate has to unlink this key
            // itself.
            _uiLinkStorageManager.Link(UILinkKey.TutorialContinueButton, Target.Button);
        }

        public override void UnMediate()
        {
            base.UnMediate();
            Target.CLICK -= _clickListener.Invoke;
            _uiLinkStorageManager.Unlink(UILinkKey.TutorialContinueButton);
        }

        public void SetData(TutorialPopupEntity entity)
        {
            // Each assignment goes through the property setters below and needs a mediated Target.
            Text = entity.Text;
            ButtonText = entity.ButtonText;
            ButtonEnabled = entity.ButtonEnabled;
            Position = entity.Position;
        }

        public string Text
        {
            set
            {
                Target.Text = value;
            }
        }

        public string ButtonText
        {
            set { Target.ButtonText = value; }
        }

        public bool ButtonEnabled
        {
            set { Target.ButtonEnabled = value; }
        }

        public PopupPosition Position
        {
            set
            {
                var localPosition = Target.RectTransform.localPosition;
                var position = GetPosition(value);
                Target.RectTransform.localPosition = new Vector3(localPosition.x, position, localPosition.z);
            }
        }

        private float GetPosition(PopupPosition position)
        {
            float val;
            // A position missing from the table leaves val at 0, which places the popup at local y
            // 0.
            _positions.TryGetValue(position, out val);
            return val;
        }
    }
}
