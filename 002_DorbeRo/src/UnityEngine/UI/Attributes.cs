/*
 * Property attributes that name a getter and a setter member for a toggle, with presets for isOn
 * and for a GameObject's activeSelf paired with SetActive.
 */
using UnityEngine;

namespace UnityEngine.UI
{
	public class ToggleAttribute : PropertyAttribute
	{
		public string GetName { get; private set; }
		public string SetName { get; private set; }

		/// <summary>
		/// One name serves both for getting and for setting.
		/// </summary>
		public ToggleAttribute(string name)
		{
			GetName = name;
			SetName = name;
		}

		public ToggleAttribute(string getName, string setName)
		{
			GetName = getName;
			SetName = setName;
		}
	}
	public class BoolToggleAttribute : ToggleAttribute
	{
		public BoolToggleAttribute() : base("isOn")
		{

		}
	}

	public class BoolGameObjectAttribute : ToggleAttribute
	{
		/// <summary>
		/// Getter and setter differ here: the state is read from activeSelf and written through
		/// SetActive.
		/// </summary>
		public BoolGameObjectAttribute() : base("activeSelf", "SetActive")
		{

		}
	}
}
