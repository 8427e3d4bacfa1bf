/*
 * Component that only carries one object reference, Target, on a GameObject.
 */
using UnityEngine;

namespace MVC.Unity
{
	public class UnityBehaviour : MonoBehaviour
	{
		public object Target;
	}
}
