/*
 * Restarts the level: it raises the board's fall lock, disposes the start behaviour, cleans up and
 * restarts its systems, and finally fires the level retry event.
 */
using Assets.Script.Services;
using UnityEngine;

namespace Match2.Services
{
	public class RestartService : BaseService
	{
		public override void Dispose()
		{
		}

		public RestartService()
		{
		}

		public void Restart()
		{
			_services.GameBoard.LockFallSystem = true;

			Match2StartBehaviour.Instance.Dispose();


			Match2StartBehaviour.Instance.CleanupSystem();
			Match2StartBehaviour.Instance.RestartSystem();

			_services.LevelController.RetryGameEvent();
		}
	}
}
