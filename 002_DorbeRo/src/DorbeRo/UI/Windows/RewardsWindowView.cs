/*
 * Unity view for the rewards window. It exposes to the mediator the chest and box containers, the
 * chest scale, the RewardsAnimator, and the Open and Claim events. Write-only setters control the
 * two buttons' text, visibility and interactability. Event handlers are kept in OneListener
 * fields, and the buttons are wired to those listeners in OnEnable and unwired in OnDisable.
 */
using System;

using Base.UI;

using UnityEngine;

using UnityEngine.UI;

using DorbeRo.Common;
using DorbeRo.UI.Components;

namespace DorbeRo.UI.Windows
{
    public class RewardsWindowView : BaseWindowView
    {
        [SerializeField] private ButtonLabel _openButton;
        [SerializeField] private ButtonLabel _climeButton;

        [SerializeField] private Transform _chestContainer;
        [SerializeField] private Transform _boxContainer;

        [SerializeField] private float _chestScale;

        [SerializeField] private RewardsAnimator _rewardsAnimator;

        /// <summary>
        /// The listeners outlive enable and disable cycles, so handlers added through Open and
        /// Claim stay subscribed while only the button bindings are redone.
        /// </summary>
        private readonly OneListener _openListener = new OneListener();
        private readonly OneListener _climeListener = new OneListener();

        public event Action Open
        {
            add => _openListener.Add(value);
            remove => _openListener.Remove(value);
        }

        public event Action Claim
        {
            add => _climeListener.Add(value);
            remove => _climeListener.Remove(value);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            UIUtils.AddClickListener(_openButton, _openListener);
            UIUtils.AddClickListener(_climeButton, _climeListener);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // This removes every click listener on each button, not only the ones added in
            // OnEnable.
            UIUtils.RemoveAllClickListeners(_openButton);
            UIUtils.RemoveAllClickListeners(_climeButton);
        }

        public string OpenButtonText { set => _openButton.Text = value; }

        public string ClimeButtonText { set => _climeButton.Text = value; }

        /// <summary>
        /// The Enabled setters toggle the button GameObject's active state, while the Interactable
        /// setters only toggle the Button's input.
        /// </summary>
        public bool OpenButtonEnabled { set => _openButton.gameObject.SetActive(value); }

        public bool ClimeButtonEnabled { set => _climeButton.gameObject.SetActive(value); }

        public bool ClimeButtonInteractable { set => _climeButton.interactable = value; }

        public bool OpenButtonInteractable { set => _openButton.interactable = value; }

        public float ChestScale => _chestScale;

        public RewardsAnimator RewardsAnimator => _rewardsAnimator;

        public Transform ChestContainer => _chestContainer;

        public Transform BoxContainer => _boxContainer;
    }
}
