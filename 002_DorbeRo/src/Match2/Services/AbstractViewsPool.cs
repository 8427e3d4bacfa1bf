/*
 * Pools board item views by resource id and ties each view to a game entity through Entitas entity
 * links. Fill preloads views. Create reuses a queued view together with its existing entity, or
 * instantiates a new view linked to a fresh entity, and records it in _usedViews under that
 * entity. Get looks up a used view by its entity, and Push resets the view and the entity and
 * queues the view again. Four ids, the lower-cased Cell, ColorCompass, RadialBomb and LinePowerUp
 * names, are shown and hidden through SetActiveView rather than the GameObject's active flag, and
 * that same test appears in three methods that must agree.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.Unity;
using Match2.Data;
using Match2.Options;
using Match2.Views;
using UnityEngine;

namespace Match2.Services
{
	public abstract class AbstractViewsPool<TEntityType, TViewType> : IViewsPoolService<TEntityType, TViewType>
		where TEntityType : IEntity where TViewType : BaseItemView
	{
		private readonly PrefabServices _prefabService;
		private readonly Contexts _contexts;

		public AbstractViewsPool(PrefabServices prefabService, Contexts contexts)
		{
			_prefabService = prefabService;
			_contexts = contexts;
		}

		protected abstract Transform GetParentForViews();


		/// <summary>
		/// Idle views waiting for reuse, keyed by resource id; a view keeps its entity link while
		/// it is queued.
		/// </summary>
		private readonly Dictionary<string, Queue<TViewType>> _viewsPool = new Dictionary<string, Queue<TViewType>>();
		/// <summary>
		/// Views handed out by Create, keyed by their linked entity; an entity can appear only
		/// once, since Add throws on a duplicate key.
		/// </summary>
		private readonly Dictionary<IEntity, TViewType> _usedViews = new Dictionary<IEntity, TViewType>();

		/// <summary>
		/// For each id, creates the requested number of views, inactive and each linked to a new
		/// game entity, and adds them to any queue already held for that id. For example,
		/// preloading {"x": 3} and then {"x": 2} leaves 5 views queued.
		/// </summary>
		public void Fill(Dictionary<string, int> preloadViews)
		{
			foreach (var resourceId in preloadViews.Keys)
			{
				var viewsList = new Queue<TViewType>();
				for (int i = 0; i < preloadViews[resourceId]; i++)
				{
					TViewType view = InstantiateViewFromResourceId(resourceId);
					viewsList.Enqueue(view);

					GameEntity entity = _contexts.game.CreateEntity();
					view.GameObject.Link(entity, _contexts.game);
					view.EntityLink = view.GameObject.GetEntityLink();
				}

				if (!_viewsPool.ContainsKey(resourceId))
					_viewsPool.Add(resourceId, viewsList);
				else
				{
					foreach (TViewType view in viewsList)
						_viewsPool[resourceId].Enqueue(view);
				}
			}
		}

		/// <summary>
		/// Destroys the views in use through UnlinkUsedViews first, then unlinks and destroys every
		/// queued view and empties the pool map.
		/// </summary>
		public void ClearUnusedViews()
		{
			UnlinkUsedViews();

			foreach (var resourceId in _viewsPool.Keys)
			{
				while (_viewsPool[resourceId].Count > 0)
				{
					TViewType view = _viewsPool[resourceId].Dequeue();
					view.EntityLink.Unlink();
					GameObject.Destroy(view.GameObject);
				}
			}

			_viewsPool.Clear();
		}

		public void UnlinkUsedViews()
		{
			foreach (KeyValuePair<IEntity, TViewType> keyValuePair in _usedViews)
			{
				TViewType view = keyValuePair.Value;
				view.EntityLink.Unlink();
				GameObject.Destroy(view.GameObject);
			}

			_usedViews.Clear();
		}

		/// <summary>
		/// The skin only changes which prefab a newly made view comes from; a view reused from the
		/// queue ignores it.
		/// </summary>
		public TViewType Create(string id, string skin = null)
		{
			TViewType view;

			if (_viewsPool.ContainsKey(id) && _viewsPool[id].Count > 0)
				view = _viewsPool[id].Dequeue();
			else
			{
				// Adds an empty queue so that a later Push can enqueue views under this id.
				if(!_viewsPool.ContainsKey(id))
				{
					var queue = new Queue<TViewType>();
					_viewsPool.Add(id, queue);
				}
				view = InstantiateViewFromResourceId(id, skin);
				GameEntity entity = _contexts.game.CreateEntity();
				view.GameObject.Link(entity, _contexts.game);
				view.EntityLink = view.GameObject.GetEntityLink();
			}

			// A reused view keeps the entity it was linked to when it was first made.
			_usedViews.Add(view.EntityLink.entity, view);
			view.Layer = "Default";
			if (id == ElementTypes.Cell.ToString().ToLower() || id == PowerUp.ColorCompass.ToString().ToLower()
			                                                 || id == PowerUp.RadialBomb.ToString().ToLower() ||
			                                                 id == PowerUp.LinePowerUp.ToString().ToLower())
			{
				view.SetActiveView(true);
			}
			else
			{
				view.GameObject.SetActive(true);
			}
			
			return view;
		}

		/// <summary>
		/// The try block catches the KeyNotFoundException thrown for an entity that has no used
		/// view, and then returns null.
		/// </summary>
		public TViewType Get(TEntityType linkedEntity)
		{
			try
			{
				TViewType viewType = _usedViews[linkedEntity];
				if (viewType == null)
				{
					Debug.LogError(" linkedEntity = NULL !!!");
				}
			}
			catch
			{
				return null;
			}

			return _usedViews[linkedEntity];
		}


		/// <summary>
		/// Acts only on entities found in _usedViews; any exception inside is caught and only
		/// logged together with the id.
		/// </summary>
		public void Push(TEntityType entityToUnlink, string id)
		{
			try
			{
				if (_usedViews.ContainsKey(entityToUnlink))
				{
					TViewType view = _usedViews[entityToUnlink];

					view.gameObject.transform.position = Vector3.back;
					view.ResetAnimation();
					view.Animation = "Idle";

					if (id == ElementTypes.Cell.ToString().ToLower() || id == PowerUp.ColorCompass.ToString().ToLower()
					                                                 || id == PowerUp.RadialBomb.ToString().ToLower() ||
					                                                 id == PowerUp.LinePowerUp.ToString().ToLower())
					{
						view.SetActiveView(false);
					}
					else
					{
						view.GameObject.SetActive(false);
					}

					// The given entity loses all its components before its view leaves _usedViews;
					// the view's linked entity then gets an empty board element.
					entityToUnlink.RemoveAllComponents();
					_usedViews.Remove(entityToUnlink);
					var gameEntity = ((GameEntity) view.EntityLink.entity);
					gameEntity.ReplaceGameBoardElement(TypeCell.empty);
					// Needs a queue for this id, which exists when the view came from Create or
					// Fill with the same id.
					_viewsPool[id].Enqueue(view);
				}
			}
			catch
			{
				Debug.LogError("Push(TEntityType entityToUnlink !!! " + id);
			}
		}


		/// <summary>
		/// A non-empty skin replaces resourceId as the prefab key, but the visibility test still
		/// uses resourceId. New views start hidden and parented to the subclass's transform.
		/// </summary>
		private TViewType InstantiateViewFromResourceId(string resourceId, string skin = null)
		{
			TViewType viewType;
			if (string.IsNullOrEmpty(skin))
			{
				viewType = Object.Instantiate(_prefabService.GetPrefab(resourceId)).GetComponent<TViewType>();
			}
			else
			{
				viewType = Object.Instantiate(_prefabService.GetPrefab(skin)).GetComponent<TViewType>();
			}

			viewType.Parent = GetParentForViews();
			
			if (resourceId == ElementTypes.Cell.ToString().ToLower() || resourceId == PowerUp.ColorCompass.ToString().ToLower()
			    || resourceId == PowerUp.RadialBomb.ToString().ToLower() ||
			    resourceId == PowerUp.LinePowerUp.ToString().ToLower())
			{
				viewType.SetActiveView(false);
			}
			else
			{
				viewType.GameObject.SetActive(false);
			}

			return viewType;
		}
	}
}
