/*
 * Prefab provider that registers itself as the HUD mediator's state target provider when its
 * states are provided. It reports whether the current game state belongs to any of its configured
 * states.
 */
using Injection;
using MVC;
using MVC.HUD;
using MVC.Unity;
using UnityEngine;
using System.Linq;

namespace Base.Managers
{
	public sealed class HUDBasePrefabProvider<T> : HUDPrefabProvider<T>, IStatePrefabTargetProvider
				where T : MonoBehaviour
	{
		[Inject]
		private IGameStateManager _gameStateManager;

		private readonly State[] StateList;

		public HUDBasePrefabProvider(string prefabPath, State[] stateList) : base(prefabPath)
		{
			StateList = stateList;
		}

		public void Provide()
		{
			HudMediator.StatePrefabTargetProvider = this;
		}

		protected override void ProvideStates()
		{
			base.ProvideStates();
			Provide();
		}

		public bool IsContainsState
		{
			get { 
				// This is false when no state list was given. Otherwise it asks each State's Any
				// about the current game state.
				return StateList != null && StateList.Any(s => s.Any(_gameStateManager.Current));
			}
		}
	}
}
