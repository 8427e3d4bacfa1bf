/*
 * Declares a MonoBehaviour whose OnShowEnd method has an empty body and does nothing.
 */
using UnityEngine;

namespace DorbeRo.Traveling.HillClimb
{
	public class HillClimbLevelStartBodyView : MonoBehaviour
	{
		public void OnShowEnd() {

		}
	}
}
