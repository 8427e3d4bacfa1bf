/*
 * Shows the move count and the goal icons and counts in the HUD, driven by Match2Events. Awake
 * subscribes to both events. The first goal update fills each slot's sprite and count, shows the
 * slot, then swaps its own handler for UpdateLevelGoal, which only rewrites counts. OnDestroy
 * removes all three handlers, whichever goal handler is attached at the time.
 */
using System.Collections.Generic;
using Match2;
using UnityEngine;
using UnityEngine.UI;

namespace Match2.HUD
{
	public sealed class HUDController : MonoBehaviour
	{
		[SerializeField]
		private Text _levelGoals;

		[SerializeField]
		private Text _countMoves;

		[SerializeField]
		private List<Goals> _listGoals = new  List<Goals>();
        
		public void Awake()
		{
			Match2Events.OnEditCountMoves += EditCountMoves;
			Match2Events.OnUpdateLevelGoal += CreateLevelGoal;
		}

		private void OnDestroy()
		{
			Match2Events.OnEditCountMoves -= EditCountMoves;
			Match2Events.OnUpdateLevelGoal -= CreateLevelGoal;
			Match2Events.OnUpdateLevelGoal -= UpdateLevelGoal;
		}

		/// <summary>
		/// Indexes _listGoals by goal position, so it needs at least as many slots as there are
		/// goals; extra slots are left untouched.
		/// </summary>
		private void CreateLevelGoal(List<LevelGoalInfo> levelGoal)
		{
			for (int i = 0; i < levelGoal.Count; i++)
			{
				_listGoals[i].Image.sprite = levelGoal[i].SpriteGoal;
				_listGoals[i].Text.text = levelGoal[i].CountGoal.ToString();
				_listGoals[i].gameObject.SetActive(true);
			}

			Match2Events.OnUpdateLevelGoal -= CreateLevelGoal;
			Match2Events.OnUpdateLevelGoal += UpdateLevelGoal;
		}

		
		private void UpdateLevelGoal(List<LevelGoalInfo> levelGoal)
		{
			for (int i = 0; i < levelGoal.Count; i++)
			{
				_listGoals[i].Text.text = levelGoal[i].CountGoal.ToString() ;
			}
		}

		private void EditGoals(int count)
		{
			_levelGoals.text = $"Level goals: {count}";
		}

		private void EditCountMoves(int count)
		{
			_countMoves.text = $"Count moves: {count}";
		}
	}
}
