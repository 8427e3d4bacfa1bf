/*
 * Applies one state name to a group of StateMachine components at once and lists every state name
 * found across them, each name once.
 */
namespace MVC.Unity
{
	using System.Linq;
	using UnityEngine;

	public class StateMachines : MonoBehaviour
	{
		[SerializeField]
		private StateMachine[] _states;

		public StateMachine[] States
		{
			get => _states;
			set => _states = value;
		}

		public string[] StateNames => _states.SelectMany(s => s.States.Select(n => n.Name)).Distinct().ToArray();

		public void Apply(string stateName)
		{
			if (_states != null)
			{
				_states.Apply(stateName);
			}
		}
	
	}
}
