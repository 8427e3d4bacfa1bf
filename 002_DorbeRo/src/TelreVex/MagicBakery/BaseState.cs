/*
 * Base for popup states managed by StateManager. Load marks the state active and fades the shared
 * Fade image to 0.6 alpha over 0.5 s, and the popup is shown only when that fade completes. Unload
 * hides the popup, setting its close-sound flag first, then fades to 0 after a 0.5 s delay. The
 * popup object and its IBehaviourPopUp are looked up lazily from StateManager and cached.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DorbeRo.Match2;
using CustomDebugLogger;
using TelreVex.Map;


namespace TelreVex.MagicBakery
{
	public abstract class BaseState
	{
		private GameObject _prefab;
		private IBehaviourPopUp _behaviour;

		public abstract StateType type { get; }
		public bool isActive { get; protected set; }
		
		protected virtual GameObject prefab
		{
			get
			{
				if (_prefab == null)
				{
					// The lookup key is the enum name, so popup names must match StateType names.
					_prefab = StateManager.Instance.GetPopUp(type.ToString());
				}
				return _prefab;
			}
		}
		
		protected IBehaviourPopUp behaviourPopUp
		{
			get
			{
				if (_behaviour == null)
				{
					_behaviour = prefab.GetComponent<IBehaviourPopUp>();
				}
				return _behaviour;
			}
		}

		public virtual void Load()
		{
			isActive = true;
			behaviourPopUp.NeedPlayCloseSound = true;
			ShowFade();
		}

		public virtual void Unload(bool playCloseSound = true)
		{
			isActive = false;

			if (behaviourPopUp != null)
			{
				behaviourPopUp.NeedPlayCloseSound = playCloseSound;
				behaviourPopUp.Hide();
			}

			HideFade();
		}

		protected void ShowPopUp()
		{
			behaviourPopUp.Show();
		}

		public virtual void ShowFade()
		{
			// Killing the running fade stops a Load and an Unload close together from tweening the
			// image against each other; a killed tween's OnComplete does not run.
			StateManager.Instance.Fade.DOKill();
			StateManager.Instance.Fade.DOFade(0.6f, 0.5f).OnComplete(ShowPopUp);
			// The fade blocks raycasts behind the popup while the state is active.
			StateManager.Instance.Fade.raycastTarget = isActive;
		}

		private void HideFade()
		{
			StateManager.Instance.Fade.DOKill();
			StateManager.Instance.Fade.DOFade(0f, 0.5f).SetDelay(0.5f).OnComplete(DisableInteractive);
		}
		
		private void DisableInteractive()
		{
			// isActive is read when the fade-out ends, so a state reloaded during that 0.5 s keeps
			// blocking input.
			StateManager.Instance.Fade.raycastTarget = isActive;
		}
	}
}
