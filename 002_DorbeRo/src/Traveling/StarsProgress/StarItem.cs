/*
 * Inspector data for one star: its RectTransform, active-state object and Animator.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Traveling.StarsProgress
{
	[Serializable]
	public class StarItem
	{
		public RectTransform rt;
		public GameObject ActiveGO;
		public Animator animator;
	}
}
