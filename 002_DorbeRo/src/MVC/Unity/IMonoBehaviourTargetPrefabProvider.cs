namespace MVC.Unity
{
	/// <summary>
	/// Gives a mediator a view loaded from a prefab; SetActive shows or hides that view.
	/// </summary>
	public interface IMonoBehaviourTargetPrefabProvider
	{
		void SetActive(bool value);
	}

	/// <summary>
	/// Tells whether the current game state is one of the states a view is mapped with.
	/// </summary>
	public interface IStatePrefabTargetProvider
	{
		bool IsContainsState { get; }
	}
}
