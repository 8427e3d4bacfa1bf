/*
 * Exposes the level-complete window's character and decor containers and a write-only
 * continue-button label, and turns continue clicks into the OnContinueClick event. The click
 * listener is attached in OnEnable and removed in OnDisable, so clicks are relayed only while the
 * object is active.
 */
using System;
using Base.UI;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.UI.Windows;

namespace Traveling.HillClimb
{
	public class HillClimbLevelCompleteWindowView : BaseLevelWindowView
	{
		[SerializeField] private Transform decorParent;
		[SerializeField] private Transform characterContainer;
		[SerializeField] private ButtonLabel continueButton;
		private readonly OneListener _continueSignal = new OneListener();

		public event Action OnContinueClick { 
			add {_continueSignal.Add(value);}
			remove {_continueSignal.Remove(value);}
		}

		public Transform CharacterContainer {
			get { return characterContainer; }
		}

		public Transform DecorContainer {
			get {return decorParent;}
		}

		public string ContinueButtonText {
			set { continueButton.Text = value; }
		}

		private void OnEnable () {
			UIUtils.AddClickListener(continueButton, _continueSignal);
		}

		private void OnDisable()
		{
			UIUtils.RemoveClickListener(continueButton, _continueSignal);
		}
	}
}
