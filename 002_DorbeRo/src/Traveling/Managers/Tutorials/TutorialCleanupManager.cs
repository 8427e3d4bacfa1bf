/*
 * Collects what tutorial steps create or change and undoes it later. AddForCleanup sorts items
 * into tweens, Unity objects and mediators, and records the first enabled state of each button and
 * the first material of each sprite renderer. CleanupItem restores one button or the renderers
 * under one board cell early, and CleanUp destroys, kills, unmediates and restores everything
 * before emptying all five collections.
 */
namespace Traveling.Managers.Tutorials
{
	using System.Collections.Generic;
	using DG.Tweening;
	using MVC.Mediator;
	using UnityEngine;
	using UnityEngine.UI;

	public class TutorialCleanupManager : ITutorialCleanupManager
	{
		private readonly List<Tweener> _tweeners = new List<Tweener>();
		private readonly List<Object> _gameObjectsForCleanup = new List<Object>();
		private readonly List<IMediator> _mediators = new List<IMediator>();
		private readonly Dictionary<SpriteRenderer, Material> _materials = new Dictionary<SpriteRenderer, Material>();
		private readonly Dictionary<Button, bool> _buttons = new Dictionary<Button, bool>();

		public void AddForCleanup(object item)
		{
			// The first matching branch wins, so a Unity object that also implements IMediator is
			// destroyed rather than unmediated, and an item matching no branch is dropped.
			if(item is Tweener) _tweeners.Add((Tweener)item);
		    else if(item is Object) _gameObjectsForCleanup.Add((Object) item);
			else if (item is Object[])
				foreach (Object go in (Object[])item)
				{
					_gameObjectsForCleanup.Add(go);
				}
			else if(item is IMediator) _mediators.Add((IMediator) item);
		}

		public void AddForCleanup(Button item,bool active)
		{
			// Only the first value for a button is kept, so a later call cannot overwrite the
			// state to restore.
			if(_buttons.ContainsKey(item)) return;
			_buttons.Add(item,active);
		}

		public void AddForCleanup(SpriteRenderer item,Material material)
		{
			if(_materials.ContainsKey(item)) return;
			_materials.Add(item,material);
		}
		
		public void CleanupItem(Vector2 matrix)
		{
			// Coordinates are truncated by the casts, so (2.7, 1.9) looks up cell (2, 1).
			var go = global::Match2.Match2Events.GetGameObjectElementByMatrixPos((int)matrix.x, (int)matrix.y);
			if (go)
			{
				var renderers = go.GetComponentsInChildren<SpriteRenderer>();
				foreach (var spriteRenderer in renderers)
				{
					if (!_materials.ContainsKey(spriteRenderer)) continue;
					spriteRenderer.material = _materials[spriteRenderer];
				}
			}
		}

		public void CleanupItem(Button item)
		{
			if (item == null) return;
			if(_buttons == null) return;
			if (!_buttons.ContainsKey(item)) return;

			item.enabled = _buttons[item];
			// Removing the entry keeps CleanUp from restoring this button a second time.
			_buttons.Remove(item);
		}
	    public void CleanUp()
	    {
		    foreach (Object go in _gameObjectsForCleanup)
		    {
			    Object.Destroy(go);
		    }
		    foreach (Tweener tween in _tweeners)
		    {
			    tween.Kill();
		    }
		    foreach (IMediator mediator in _mediators)
		    {
			    mediator.UnMediate();
		    }
		    foreach (var keyValue in _materials)
		    {
			    // Destroyed Unity objects compare equal to null, so those entries are skipped.
			    if(keyValue.Key != null)
				    keyValue.Key.material = keyValue.Value;
		    }
		    foreach (var keyValue in _buttons)
		    {
			    if(keyValue.Key != null)
				    keyValue.Key.enabled = keyValue.Value;
		    }
			
		    _buttons.Clear();
		    _tweeners.Clear();
		    _gameObjectsForCleanup.Clear();
		    _mediators.Clear();
		    _materials.Clear();
	    }
	}
}
