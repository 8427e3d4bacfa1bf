/*
 * Serializable save record listing the tutorials the player has completed.
 */
namespace DorbeRo.Managers
{
	using System.Collections.Generic;
	using System;
	using UnityEngine;

	[Serializable]
	public class TutorialSaveDTO
	{
		public List<TutorialIDS> CompletedTutorials;
	}
}
