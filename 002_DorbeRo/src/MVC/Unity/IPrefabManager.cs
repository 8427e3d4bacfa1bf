using UnityEngine;

namespace MVC.Unity
{
	/// <summary>
	/// Loads prefabs by name and keeps track of their instances.
	/// </summary>
	public interface IPrefabManager
	{
		PrefabResult Get(string prefabName, bool sync = false, PrefabPriority priority = PrefabPriority.Normal);
		void Release(GameObject gameObject);
		void Retain(int instanceId, PrefabResult prefabResult);
	}

	public interface IPrefabResult
	{
	}

	public enum PrefabPriority
	{
		Low,
		Normal,
		High
	}
}
