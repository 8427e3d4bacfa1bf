/*
 * Shows and hides tooltips on the TOOLTIP layer through mediators resolved from a TooltipIdMap and
 * a mediator manager taken from its own TooltipContext. Every Show appends an entry to a queue,
 * and every Hide removes the latest entry with that id. Mediators that have been resolved are kept
 * in a pool. After a hide, pooled mediators whose id has no queue entry left are dropped from the
 * pool and remapped. SHOW and HIDE fire only once a mediator has actually been shown or hidden.
 */
using Base.UI;
using Managers;
using System;
using System.Collections;
using System.Collections.Generic;
using Context;
using Injection;
using MVC.Configurations;
using MVC.Initializations;
using System.Linq;
using MVC.Unity;
using MVC.UI;
using UnityEngine;

namespace Base.Managers
{
	public sealed class TooltipManager : Manager, ITooltipManager
	{
		[Inject]
		private IUILayers _uiLayers;

		private readonly OneListener<TooltipId> _show = new OneListener<TooltipId>();
		private readonly OneListener<TooltipId> _hide = new OneListener<TooltipId>();

		private readonly List<TooltipIdData> _queue = new List<TooltipIdData>();
		private ITooltipMediatorManager _mediatorManager;
		private readonly TooltipIdMap _idMap;
		private readonly TooltipContext _context;

		private readonly List<BaseTooltipMediator> _poolledMediators = new List<BaseTooltipMediator>();

		public TooltipManager(IContext context)
		{
			_context = new TooltipContext(context);
			_context.Install(new ConfigurationProcessor(), new InitializeProcessor(), new TooltipContextExtensions());
			_context.Install(_idMap = new TooltipIdMap());
		}

		public event Action<TooltipId> SHOW
		{
			add { _show.Add(value); }
			remove { _show.Remove(value); }
		}

		public event Action<TooltipId> HIDE
		{
			add { _hide.Add(value); }
			remove { _hide.Remove(value); }
		}

		protected override void Initialize()
		{
			base.Initialize();
			_context.Initialize();
		}

		protected override IEnumerable InitializeAsync()
		{
			base.Initialize();

			foreach (var result in _context.InitializeAsync())
			{
				yield return result;
			}
		}

		public void Show(TooltipId id, TooltipData data)
		{
			AddToQueue(id, data);
			var mediator = GetMediator(id);
			if (mediator != null)
			{
				mediator.Initialization(id, data, _uiLayers.GetLayer(UILayer.TOOLTIP));

				// A mediator that is not yet mediated is shown later from its MEDIATED event, and
				// OnMediated unsubscribes itself there.
				if (mediator.IsMediated)
				{
					if (!mediator.ViewWasAdd) mediator.SetView();
					ShowMediated(id, data);
				}
				else
				{
					mediator.MEDIATED += OnMediated;
				}
			}

			// Only a resolved mediator is added to the pool.
			if (mediator != null && !_poolledMediators.Contains(mediator)) _poolledMediators.Add(mediator);
		}

		public void Hide(TooltipId id)
		{
			RemoveFromQueue(id);

			HideTooltip (id);
		}

		private void OnMediated(TooltipId id, TooltipData data)
		{
			var mediator = GetMediator(id);
			if (!mediator.ViewWasAdd) mediator.SetView();
			mediator.MEDIATED -= OnMediated;
			ShowMediated(id, data);
		}

		private void ShowMediated(TooltipId id, TooltipData data)
		{
			var mediator = GetMediator(id);
			mediator.ShowStart();
			mediator.ShowEnd();
			_show.Invoke(id);
		}

		private void HideTooltip(TooltipId id)
		{
			// Hiding an id with no pooled mediator does nothing beyond the queue removal.
			if (!MediatorInPool(id)) return;
			var mediator = GetMediator(id);
			if (mediator != null)
			{
				mediator.HideStart();
				mediator.HideEnd();
				_hide.Invoke(id);
			}
			RemapPooled();
		}

		private void RemapPooled()
		{
			var remapList = ListPool<BaseTooltipMediator>.Pop();
			// Matches are copied into a separate pooled list first, because removing from
			// _poolledMediators while enumerating the query would throw. For example, showing id A
			// twice and hiding it once leaves one A entry in the queue. A's mediator is then
			// hidden but stays pooled.
			remapList.AddRange(_poolledMediators.Where(mediator => _queue.All(x => x.Id != mediator.Id)));
			foreach (var mediator in remapList)
			{
				_poolledMediators.Remove(mediator);
				_mediatorManager.ReMap(mediator.GetType());
			}
			ListPool<BaseTooltipMediator>.Push(remapList);
		}

		private bool MediatorInPool(TooltipId id)
		{
			var mediator = _poolledMediators.LastOrDefault(x => x.Id == id);
			return mediator != null;
		}

		private void AddToQueue(TooltipId id, TooltipData data)
		{
			_queue.Add(new TooltipIdData(id, data));
		}

		private void RemoveFromQueue(TooltipId id)
		{
			// With no matching entry, info is null and Remove returns false without changing the
			// queue.
			var info = _queue.LastOrDefault(x => x.Id == id);
			_queue.Remove(info);
		}

		private BaseTooltipMediator GetMediator(TooltipId id)
		{
			var type = GetMediatorType(id);
			// The mediator manager is fetched from the tooltip context on first use rather than in
			// the constructor. RemapPooled relies on it being set, which holds because a mediator
			// enters the pool only after GetMediator has run.
			if (_mediatorManager == null)
			{
				_mediatorManager = _context.Get<ITooltipMediatorManager>();
			}
			return (BaseTooltipMediator)_mediatorManager.Get(type);
		}

		private Type GetMediatorType(TooltipId id)
		{
			return _idMap.Get(id);
		}
	}
}
