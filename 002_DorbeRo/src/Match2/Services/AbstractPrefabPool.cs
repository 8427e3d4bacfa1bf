/*
 * Keeps a queue of reusable prefab item views for each prefab type. Pop dequeues a view and
 * creates one on demand when the queue for that type is empty. Push resets a view's position and
 * animation, deactivates it and reparents it before queueing it again. Create instantiates views
 * from the prefab whose key is the lower-cased type name, and Clear destroys all queued views.
 */
using System.Collections.Generic;
using Match2.Assets.Script.View.Prefab;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Match2.Services
{
	public abstract class AbstractPrefabPool
	{
		private readonly Dictionary<PrefabType, Queue<PrefabItemView>> _prefabItemViews =
			new Dictionary<PrefabType, Queue<PrefabItemView>>();

		private readonly PrefabServices _prefabService;

		public AbstractPrefabPool(PrefabServices prefabService)
		{
			_prefabService = prefabService;
		}

		/// <summary>
		/// Subclasses return the transform that both new views and returned views are parented to.
		/// </summary>
		public abstract Transform GetParentForViews();

		public virtual PrefabItemView Pop(PrefabType typePrefab)
		{
			if (!_prefabItemViews.ContainsKey(typePrefab))
			{
				_prefabItemViews.Add(typePrefab, new Queue<PrefabItemView>());
			}

			// Create with a count of 1 enqueues the new view, so the Dequeue below returns that
			// same view.
			if (_prefabItemViews[typePrefab].Count == 0)
			{
				Create(typePrefab, 1);
			}

			return _prefabItemViews[typePrefab].Dequeue();
		}

		public virtual void Push(PrefabItemView view)
		{
			// Vector3.back is (0, 0, -1).
			view.gameObject.transform.position = Vector3.back;
			view.ResetAnimation();
			view.GameObject.SetActive(false);
			view.transform.SetParent(GetParentForViews());
			// Throws if no queue exists yet for the view's type; Pop or Create creates that queue.
			_prefabItemViews[view.GetPrefabType].Enqueue(view);
		}

		/// <summary>
		/// Returns the last view created, which also stays in the queue; with a count of 0 or less
		/// it returns null.
		/// </summary>
		public virtual PrefabItemView Create(PrefabType typeParticle, int count)
		{
			PrefabItemView itemView = null;
			for (var i = 0; i < count; ++i)
			{
				GameObject gameObject = Object.Instantiate(_prefabService.GetPrefab(typeParticle.ToString().ToLower()));
				itemView = gameObject.GetComponent<PrefabItemView>();
				itemView.gameObject.transform.SetParent(GetParentForViews());
				itemView.transform.position = new Vector3(-100, -100);
				itemView.Layer = "PowerUpEfect";


				if (!_prefabItemViews.ContainsKey(typeParticle))
				{
					_prefabItemViews.Add(typeParticle, new Queue<PrefabItemView>());
				}

				_prefabItemViews[typeParticle].Enqueue(itemView);
			}
			return itemView;
		}

		public virtual void Clear()
		{
			foreach (PrefabType key in _prefabItemViews.Keys)
			{
				while (_prefabItemViews[key].Count > 0)
				{
					PrefabItemView particle = _prefabItemViews[key].Dequeue();
					Object.Destroy(particle.gameObject);
				}
			}

			_prefabItemViews.Clear();
		}
	}
}
