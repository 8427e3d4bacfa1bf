/*
 * Configuration step that maps a tooltip id and prefab path to a mediator and view pair.
 */
using System.Collections;
using Context;
using Injection;
using MVC.Configurations;

namespace Base.Managers {
	public class TooltipMediatorConfiguration : IConfigurable, IAsyncConfigurable {
		[Inject] private ITooltipMediatorManager _mediatorManager;
		[Inject] private TooltipIdMap            _idMap;

		public void Config(IContext context) {
			// Drains the enumerator, so the asynchronous path runs to completion synchronously.
			foreach (object step in ConfigAsync(context)) { }
		}

		public IEnumerable ConfigAsync(IContext context) {
			yield return true;
		}

		public void Map<TMediator, TView>(TooltipId id, string prefabPath, bool isMoveble)
			where TMediator : Base.UI.BaseTooltipMediator where TView : Base.UI.BaseTooltipView {
			// isMoveble is passed only to the id map.
			_idMap.Map<TMediator>(id, isMoveble);
			_mediatorManager.Map<TMediator, TView>(prefabPath);
		}
	}
}
