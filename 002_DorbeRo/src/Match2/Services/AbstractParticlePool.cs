/*
 * Pools particle views in one queue per particle type. Pop hands out a queued view, first creating
 * one through Create when that type's queue is empty. Create instantiates the prefab whose key is
 * the lower-cased type name and queues the result. Push puts a view back in its type's queue as it
 * is, and Clear destroys whatever is queued and empties the map. Subclasses supply the transform
 * that new views are parented to.
 */
using System.Collections.Generic;
using Match2.Views;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Match2.Services
{
	public abstract class AbstractParticlePool
	{
		private readonly Dictionary<TypeParticle, Queue<ParticleItemView>> _particleItemViews =
			new Dictionary<TypeParticle, Queue<ParticleItemView>>();

		private readonly PrefabServices _prefabService;

		public AbstractParticlePool(PrefabServices prefabService)
		{
			_prefabService = prefabService;
		}
		
		protected abstract Transform GetParentForViews();

		public virtual ParticleItemView Pop(TypeParticle typeParticle)
		{
			// Adds an empty queue on first use of a type, so the count check and the Dequeue below
			// never hit a missing key.
			if (!_particleItemViews.ContainsKey(typeParticle))
			{
				_particleItemViews.Add(typeParticle, new Queue<ParticleItemView>());
			}

			if (_particleItemViews[typeParticle].Count <= 0)
			{
				Create(typeParticle, 1);
			}

			return _particleItemViews[typeParticle].Dequeue();
		}
		
		/// <summary>
		/// Expects the view's type to have a queue already, which Pop or Create set up; the view is
		/// not reset, moved or deactivated here.
		/// </summary>
		public virtual void Push(ParticleItemView view)
		{
			_particleItemViews[view.GetTypeParticle].Enqueue(view);
		}

		public virtual void Create(TypeParticle typeParticle, int count)
		{
			for (var i = 0; i < count; ++i)
			{
				GameObject gameObject = Object.Instantiate(_prefabService.GetPrefab(typeParticle.ToString().ToLower()));
				var itemView = gameObject.GetComponent<ParticleItemView>();
				itemView.gameObject.transform.SetParent(GetParentForViews());
				// New views are parked at (-100, -100) until they are handed out.
				itemView.transform.position = new Vector3(-100, -100);
				itemView.Layer = "PowerUpEfect";
				// Each particle starts playing as soon as it is made, before it is queued.
				itemView.PlayHead();

				if (!_particleItemViews.ContainsKey(typeParticle))
				{
					_particleItemViews.Add(typeParticle, new Queue<ParticleItemView>());
				}

				_particleItemViews[typeParticle].Enqueue(itemView);
			}
		}

		/// <summary>
		/// Views that were popped and never pushed back are in no queue, so they are not destroyed
		/// here.
		/// </summary>
		public virtual void Clear()
		{
			foreach (TypeParticle key in _particleItemViews.Keys)
			{
				while (_particleItemViews[key].Count > 0)
				{
					ParticleItemView particle = _particleItemViews[key].Dequeue();
					Object.Destroy(particle.gameObject);
				}
			}

			_particleItemViews.Clear();
		}
	}
}
