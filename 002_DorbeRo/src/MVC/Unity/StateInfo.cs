/*
 * Holds snapshots of a GameObject's components as named member values, with copying and a
 * comparison of one snapshot against several others. GetDiff walks this snapshot's components and
 * members and sorts each member into a list of members that vary across the given states or a list
 * of values they share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MVC.Unity
{
	[Serializable]
	public class StateInfo
	{
		public List<StateComponentInfo> Components;
		public string Name;
		public bool Active;
		public string Tag;
		public int Layer;
		public bool IsStatic;
		public string GameObjectName;

		public StateComponentInfo Find(Component component)
		{
			// Compares with Unity's == on the component and returns null when no entry matches.
			return Components.FirstOrDefault(c => c.Component == component);
		}

		public StateInfo Copy()
		{
			// Only Name and the component list are copied; the other fields keep their defaults,
			// and component references are shared, not cloned.
			var x = new StateInfo
			{
				Name = Name,
				Components = new List<StateComponentInfo>()
			};
			foreach (var c in Components)
			{
				x.Components.Add(c.Copy());
			}
			return x;
		}

		public List<StateComponentInfo> GetDiff(StateInfo[] stateInfo, out List<StateComponentInfo> defaultInfo)
		{
			var info = new List<StateComponentInfo>();
			defaultInfo = new List<StateComponentInfo>();

			foreach (var component in Components)
			{
				{
					StateComponentInfo currentComponent = null;
					StateComponentInfo currentComponentDefault = null;

					foreach (var member in component.Members)
					{

						string newMemberName = null;
						// A member is marked changed at the first state where its component or
						// member is missing or its value differs, and each matching state checked
						// before that adds a copy to the defaults. With two states where the first
						// matches and the second differs, the member gets one default copy and one
						// changed entry; if both match, it gets two default copies.
						foreach (var state in stateInfo)
						{
							bool isnull = false;
							StateMember stateMember = null;

							var c = state.Find(component.Component);

							if (c == null)
								isnull = true;
							else
							{
								stateMember = c.Find(member.Name);
								if (stateMember == null)
									isnull = true;
							}
							// A null value here counts as equal only to another null value.
							if (isnull || !object.Equals(member.Value, stateMember.Value))
							{
								newMemberName = member.Name;
								break;
							}
							else
							{
								if (currentComponentDefault == null)
									currentComponentDefault = new StateComponentInfo { Members = new List<StateMember>(), Component = component.Component };
								currentComponentDefault.Members.Add(member.Copy());
							}
						}

						if (newMemberName != null)
						{
							if (currentComponent == null)
								currentComponent = new StateComponentInfo { Members = new List<StateMember>(), Component = component.Component };
							// Only the name of a changed member is kept, not its value.
							currentComponent.Members.Add(new StateMember { Name = newMemberName });
						}
					}
					if (currentComponent != null)
						info.Add(currentComponent);
					if (currentComponentDefault != null)
						defaultInfo.Add(currentComponentDefault);
				}
			}

			return info;
		}
	}
	[Serializable]
	public class StateComponentInfo
	{
		public Component Component;
		public List<StateMember> Members;

		public StateMember Find(string memberName)
		{
			// Returns the first member with that name, or null.
			return Members.FirstOrDefault(m => m.Name == memberName);
		}

		public StateComponentInfo Copy()
		{
			var x = new StateComponentInfo
			{
				Component = Component,
				Members = new List<StateMember>()
			};

			foreach (var c in Members)
			{
				x.Members.Add(c.Copy());
			}

			return x;
		}
	}
}
