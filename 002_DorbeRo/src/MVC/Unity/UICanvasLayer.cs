namespace MVC.Unity
{
	using UnityEngine;

	/// <summary>
	/// One canvas of the UI: views added to it become its children.
	/// </summary>
	public class UICanvasLayer
	{
		private readonly GameObject _canvas;

		public UICanvasLayer(GameObject canvas)
		{
			_canvas = canvas;
		}

		public void Add(GameObject view, bool worldPositionStays = false)
		{
			view.transform.SetParent(_canvas.transform, worldPositionStays);
		}

		public void Add(Component view, bool worldPositionStays = false)
		{
			Add(view.gameObject, worldPositionStays);
		}

		public T Get<T>() where T : Component
		{
			return _canvas.GetComponent<T>();
		}
	}
}
