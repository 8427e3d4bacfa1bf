using Match2.Services;
using UnityEngine;

namespace Match2.Unity.Behaviours
{
	/// <summary>
	/// Passes Unity's application messages on to the board's application service.
	/// </summary>
	public class UnityApplicationBehaviour : MonoBehaviour
	{
		private ApplicationBehaviourService _application;

		public void Initialize(ApplicationBehaviourService application)
		{
			_application = application;
			_application.OnStart();
		}

		private void OnApplicationPause(bool pause)
		{
			if (_application == null)
				return;
			if (pause)
				_application.OnPause();
			else
				_application.OnResume();
		}

		private void OnApplicationFocus(bool focus)
		{
			if (_application != null)
				_application.OnFocus(focus);
		}
	}
}
