/*
 * Hands out one UICanvasLayer per UILayer value, creating it on first request and caching it. Each
 * layer is indexed by the enum's integer value into _canvases, and an empty canvas slot gets a new
 * GameObject named after the enum.
 */
namespace MVC.Unity
{
	using UnityEngine;

	public class UILayers : MonoBehaviour, IUILayers
	{
		[SerializeField]
		private GameObject[] _canvases;

		private UICanvasLayer[] _layers;

		public UICanvasLayer GetLayer(UILayer layer)
		{
			if (_layers == null)
			{
				_layers = new UICanvasLayer[_canvases.Length];
			}

			var canvasData = _layers[(int)layer];
			if (canvasData == null)
			{
				_layers[(int)layer] = canvasData = new UICanvasLayer(GetCanvas(layer));
			}
			return canvasData;
		}

		private GameObject GetCanvas(UILayer index)
		{
			var canvas = _canvases[(int)index];
			if (canvas == null)
			{
				_canvases[(int)index] = canvas = new GameObject(index.ToString());
			}
			return canvas;
		}
	}
}
