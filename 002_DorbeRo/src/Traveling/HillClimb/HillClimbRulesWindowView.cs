/*
 * Rules window view. It exposes the continue and close clicks as events, offers write-only setters
 * for the description and continue label, and holds the container where the mediator spawns a
 * character. Button listeners are attached in OnEnable and removed in OnDisable, so clicks are
 * relayed only while the view is enabled.
 */
using System;
using Base.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.UI.Windows;
using BaseWindowView = DorbeRo.UI.Windows.BaseWindowView;

namespace Traveling.HillClimb
{
    public class HillClimbRulesWindowView : BaseWindowView
    {
        public event Action ContinueClick
        {
            add { _clickContinueSignal.Add(value); }
            remove { _clickContinueSignal.Remove(value); }
        }

        public event Action CloseClick
        {
            add { _clickCloseSignal.Add(value); }
            remove { _clickCloseSignal.Remove(value); }
        }
        
        [SerializeField]
        private TextOverride description;
        [SerializeField]
        private ButtonLabel continueButton;
        [SerializeField] 
        private ButtonBehaviour closeButton;
        [SerializeField] 
        private Transform characterContainer;

        /// <summary>
        /// The setters write to serialized references without a null check, so both must be
        /// assigned in the inspector.
        /// </summary>
        public string Description
        {
            set { description.text = value; }
        }

        public string ContinueLabel
        {
            set { continueButton.Text = value; }
        }

        public Transform CharacterContainer
        {
            get { return characterContainer; }
        }

        /// <summary>
        /// Each signal backs one event and is fired by its button's click.
        /// </summary>
        private readonly OneListener _clickContinueSignal = new OneListener();
        private readonly OneListener _clickCloseSignal = new OneListener();

        protected override void OnEnable()
        {
            base.OnEnable();
            UIUtils.AddClickListener(continueButton, _clickContinueSignal);
            UIUtils.AddClickListener(closeButton, _clickCloseSignal);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            UIUtils.RemoveClickListener(continueButton, _clickContinueSignal);
            UIUtils.RemoveClickListener(closeButton, _clickCloseSignal);
        }
    }
}
