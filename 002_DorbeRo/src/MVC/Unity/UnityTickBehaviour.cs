/*
 * Drives the injected ITick from Unity's frame loop, with Tick in Update and PostTick in
 * LateUpdate, both skipped until Tick is set.
 */
using UnityEngine;

namespace MVC.Unity
{
	public class UnityTickBehaviour : MonoBehaviour
	{
		[Injection.Inject] public ITick Tick;

		private void Update()
		{
			if (Tick != null)
				Tick.Tick();
		}

		void LateUpdate()
		{
			if (Tick != null)
				Tick.PostTick();
		}

		/// <summary>
		/// Runs only Tick, not PostTick.
		/// </summary>
		public void ForceUpdate()
		{
			Update();
		}
	}
}
