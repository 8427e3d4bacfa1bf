/*
 * Records named snapshots of the GameObject it sits on and restores them. Save reads the members
 * of every other component by reflection into FullInfos. Once two or more states exist, SaveDiff
 * narrows States to the members listed in Diff, so applying a state writes only those. States and
 * FullInfos are parallel lists: every add, remove, swap and rename changes both at the same index,
 * and _index marks the current state. ApplyState decodes each stored StateValue through
 * ValueProvider and writes it with StateMember.ApplyValue.
 */
namespace MVC.Unity
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	public class StateMachine : MonoBehaviour
	{
		/// <summary>
		/// Position in States of the current state. It is serialized, so ApplyState() with no
		/// argument can restore it, and RemoveState and Swap keep it pointing at the same state.
		/// </summary>
		[SerializeField]
		private int _index;

		private readonly ValueProvider _valueProvider = new ValueProvider();

		/// <summary>
		/// Members that ApplyState writes. After SaveDiff, each entry holds only its name, its
		/// active flag, and the components and members named in Diff.
		/// </summary>
		public List<StateInfo> States = new List<StateInfo>();
		/// <summary>
		/// Full snapshots, in the same order and count as States; SaveDiff compares them against
		/// each other.
		/// </summary>
		public List<StateInfo> FullInfos = new List<StateInfo>();

		/// <summary>
		/// Diff is what StateInfo.GetDiff returns, and Default is filled through its out parameter;
		/// both are replaced on each SaveDiff.
		/// </summary>
		public List<StateComponentInfo> Diff = new List<StateComponentInfo>();
		public List<StateComponentInfo> Default = new List<StateComponentInfo>();

		public void Save(string stateName)
		{
			// An unknown name does nothing, so the state must already exist in both lists, which
			// AddNewState ensures before it calls Save.
			var index = GetIndex(stateName);

			if (index == -1)
			{
				return;
			}

			FullInfos[index] = new StateInfo
			{
				Name = States[index].Name,

				Active = gameObject.activeSelf,
				IsStatic = gameObject.isStatic,
				Layer = gameObject.layer,

				GameObjectName = gameObject.name,
				Tag = gameObject.tag,

				Components = new List<StateComponentInfo>()
			};

			var components = GetComponents<Component>();

			foreach (var component in components)
			{
				// Skips the machine itself so that its own state lists are not captured, and skips
				// null component entries.
				if (component != null 
					&& component != this)
				{
					var members = StateMember.GetMembersInfo(component.GetType(), component, this);
					var member = new StateComponentInfo
					{
						Component = component,
						Members = members
					};

					FullInfos[index].Components.Add(member);
				}
			}

			SaveDiff(FullInfos[index], index);
		}

		void SaveDiff(StateInfo fullInfo, int index)
		{
			// With a single state there is nothing to compare, so States keeps whatever it already
			// held.
			if (States.Count >= 2)
			{
				// Compares the snapshot just saved against every other full snapshot.
				var infos = new List<StateInfo>(FullInfos);
				infos.RemoveAt(index);

				Diff = fullInfo.GetDiff(infos.ToArray(), out Default);

				for (int i = 0; i < FullInfos.Count; i++)
				{
					// Rebuilds every state from scratch with only its name and active flag; Layer,
					// Tag and the other snapshot fields are not carried into States.
					States[i] = new StateInfo { Name = FullInfos[i].Name, Active = FullInfos[i].Active, Components = new List<StateComponentInfo>() };
				}

				foreach (var info in Diff)
				{
					for (int i = 0; i < FullInfos.Count; i++)
					{
						// For each component in Diff, each state gets an entry holding only the
						// members whose names appear in that Diff entry. A state whose snapshot
						// lacks the component gets no entry for it.
						var component = FullInfos[i].Components.FirstOrDefault(c => c.Component == info.Component);

						if (component != null)
						{
							var found = new StateComponentInfo { Component = info.Component, Members = new List<StateMember>() };
							States[i].Components.Add(found);

							foreach (var member in info.Members)
							{
								var result = component.Members.FirstOrDefault(m => m.Name == member.Name);
								if (result != null)
								{
									found.Members.Add(result);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// StateField and StateProperty encode the values they read through this method.
		/// </summary>
		public StateValue Parse(object value, Type type) => _valueProvider.Parse(value, type, this);
		/// <summary>
		/// Null when there are no states.
		/// </summary>
		public string CurrentStateName => States.Count == 0 ? null : States[_index].Name;

		public object GetValue(StateMember member) => _valueProvider.GetValue(member);

		public StateInfo GetStateInfo(string stateName)
		{
			foreach (var info in States)
			{
				if (info.Name == stateName)
				{
					return info;
				}
			}

			return null;
		}
		public int GetIndex(string stateName)
		{
			for (int i = 0; i < States.Count; i++)
			{
				if (States[i].Name == stateName)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Applies the first state with a matching name; an unknown name changes nothing.
		/// </summary>
		public void ApplyState(string stateName)
		{
			foreach (var info in States)
			{
				if (info.Name == stateName)
				{
					ApplyState(info);
					break;
				}
			}
		}

		public void ApplyState(StateInfo info)
		{
			// Records this state as current, so ApplyState() and RemoveInfo(info, memberName) act
			// on it.
			_index = States.IndexOf(info);

			if (gameObject.activeSelf != info.Active)
			{
				gameObject.SetActive(info.Active);
			}

			foreach (var component in info.Components)
			{
				foreach (var member in component.Members)
				{
					// Each member is decoded from its StateValue by ValueProvider and then written
					// to its component by reflection.
					member.ApplyValue(GetValue(member));
				}
			}
		}

		public void ApplyState()
		{
			if (States.Count != 0)
			{
				var state = States[_index];
				ApplyState(state);
			}
		}

		public void RemoveState(string stateName)
		{
			// GetStateInfo returns null for an unknown name, and IndexOf then gives -1.
			var index = States.IndexOf(GetStateInfo(stateName));

			if (index != -1)
			{
				States.RemoveAt(index);
				FullInfos.RemoveAt(index);

				// Example: with three states and _index 2, removing index 2 leaves two states, so
				// _index becomes 1 and that state is applied. Removing index 0 instead only moves
				// _index to 1, so it still names the same state. Removing the current state from
				// the middle reapplies the state that moved into its slot.
				if (_index == index || _index >= States.Count)
				{
					if (_index >= States.Count)
					{
						// Math.Max keeps _index at 0 when the list is now empty, and ApplyState()
						// then does nothing.
						_index = Math.Max(0, States.Count - 1);
					}

					ApplyState();
				}
				else if (index < _index)
				{
					_index--;
				}
			}
		}

		public bool ContainsState(string stateName) => GetIndex(stateName) != -1;

		public void AddNewState(string stateName)
		{
			if (ContainsState(stateName))
			{
				return;
			}

			// A new state starts as a copy of the first state's entries. Save then overwrites its
			// snapshot with the object's current values and recomputes the diff.
			if (States.Count > 0)
			{
				var first = States[0];
				var next = first.Copy();
				next.Name = stateName;
				States.Add(next);

				var firstFull = FullInfos[0];

				var nextFull = firstFull.Copy();
				nextFull.Name = next.Name;
				FullInfos.Add(nextFull);

				Save(next.Name);
			}
			else
			{
				// For the first state, Save fills FullInfos, but SaveDiff does not run with only
				// one state, so this entry in States keeps no components.
				var info = new StateInfo { Name = stateName, Components = new List<StateComponentInfo>() };
				States.Add(info);
				FullInfos.Add(info.Copy());
				Save(info.Name);
			}
		}

		public void Swap(string stateName1, string stateName2)
		{
			var info1 = GetStateInfo(stateName1);
			var info2 = GetStateInfo(stateName2);

			if (info1 != null && info2 != null)
			{
				int index1 = States.IndexOf(info1);
				int index2 = States.IndexOf(info2);
				Swap(index1, index2);
			}
		}
		public void Swap(int index1, int index2)
		{
			if (index1 < 0 || index1 >= States.Count)
			{
				return;
			}

			if (index2 < 0 || index2 >= States.Count)
			{
				return;
			}

			// Keeps _index on the same state after the swap: if the current state was at index1,
			// it is now at index2.
			if (_index == index1)
			{
				_index = index2;
			}
			else if (_index == index2)
			{
				_index = index1;
			}

			var info = States[index1];
			States[index1] = States[index2];
			States[index2] = info;

			info = FullInfos[index1];
			FullInfos[index1] = FullInfos[index2];
			FullInfos[index2] = info;
		}

		public void SwapUp(string stateName)
		{
			var info = GetStateInfo(stateName);
			int index = States.IndexOf(info);
			if (index > 0)
			{
				Swap(index, index - 1);
			}
		}

		public void SwapDown(string stateName)
		{
			var info = GetStateInfo(stateName);
			int index = States.IndexOf(info);
			if (index < States.Count - 1)
			{
				Swap(index, index + 1);
			}
		}

		public bool CanSwapUp(string stateName)
		{
			var info = GetStateInfo(stateName);
			int index = States.IndexOf(info);
			return index > 0;
		}

		public bool CanSwapDown(string stateName)
		{
			var info = GetStateInfo(stateName);
			int index = States.IndexOf(info);
			return index < States.Count - 1;
		}

		public void ChangeName(string stateName, string newName)
		{
			if (stateName != newName)
			{
				// A rename to a name already in use is refused, because lookups by name return
				// only the first match.
				if (States.Any(n => n.Name == newName))
				{
					return;
				}

				var index = GetIndex(stateName);

				if (index != -1)
				{
					States[index].Name = newName;
					FullInfos[index].Name = newName;
				}
			}
		}

		public void Clear()
		{
			States.Clear();
			FullInfos.Clear();
			Diff.Clear();
			Default.Clear();

			_index = 0;
		}

		/// <summary>
		/// Matches by Component reference, not by the info object. Each loop repeats until no
		/// state, snapshot or Diff entry still holds that component.
		/// </summary>
		public void RemoveInfo(StateComponentInfo info)
		{
			while (States.FirstOrDefault(s => s.Components.Any(c => c.Component == info.Component)) is StateInfo state)
			{
				var component = state.Components.First(c => c.Component == info.Component);
				state.Components.Remove(component);
			}

			while (FullInfos.FirstOrDefault(s => s.Components.Any(c => c.Component == info.Component)) is StateInfo fullState)
			{
				var component = fullState.Components.First(c => c.Component == info.Component);
				fullState.Components.Remove(component);
			}

			while (Diff.Any(c => c.Component == info.Component))
			{
				Diff.Remove(Diff.First(c => c.Component == info.Component));
			}
		}

		public void RemoveInfo(StateComponentInfo info, string memberName)
		{
			// Acts only when a current state exists and its entry for the component holds the
			// named member; otherwise nothing is removed from any list.
			if (CurrentStateName == null)
			{
				return;
			}

			if (string.IsNullOrEmpty(memberName))
			{
				return;
			}

			var componentInfo = States[_index].Components.FirstOrDefault(c => c.Component == info.Component);

			if (componentInfo == null)
			{
				return;
			}

			var member = componentInfo.Members.FirstOrDefault(m => m.Name == memberName);

			if (member == null)
			{
				return;
			}
			var exclude = new List<StateMember>();

			// Each pass removes one matching member from one state and stops once no state still
			// holds the member.
			while (States.FirstOrDefault(s => s.Components.Any(c => c.Component == info.Component && c.Members.Any(m => m.Name == memberName && !exclude.Contains(m)))) is StateInfo state)
			{
				var component = state.Components.First(c => c.Component == info.Component);
				var componentMember = component.Members.First(m => m.Name == memberName);

				component.Members.Remove(componentMember);
				exclude.Add(componentMember);
			}

			exclude.Clear();

			while (FullInfos.FirstOrDefault(s => s.Components.Any(c => c.Component == info.Component && c.Members.Any(m => m.Name == memberName && !exclude.Contains(m)))) is StateInfo fullState)
			{
				var component = fullState.Components.First(c => c.Component == info.Component);
				var componentMember = component.Members.First(m => m.Name == memberName);

				component.Members.Remove(componentMember);
				exclude.Add(componentMember);
			}

			while (Diff.Any(c => c.Component == info.Component && c.Members.Any(m => m.Name == memberName)))
			{
				var component = Diff.First(c => c.Component == info.Component);
				var componentMember = component.Members.First(m => m.Name == memberName);

				component.Members.Remove(componentMember);
			}
		}
	}
}
