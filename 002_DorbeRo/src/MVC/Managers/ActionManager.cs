/*
 * Keeps a list of running actions. Each added action gets its dependencies injected from the
 * context, is stored, and is then started with this manager and the context. Removing an action
 * only drops it from the list.
 */
using System.Collections.Generic;
using Managers;
using MVC;
using Injection;
using Context;

namespace MVC.Managers
{
	public class ActionManager : Manager
	{
	    [Inject]
	    IContext _context;

		protected readonly List<ActionBase> _actions = new List<ActionBase>();		

		public ActionManager ()
		{

		}

		public void AddAction( ActionBase action )
		{
            _context.Injector.Inject(action);
            _actions.Add(action);
            action.Run (this, _context);
		}

		internal void RemoveAction( ActionBase action )
		{
            _actions.Remove ( action );
		}

		public override void Dispose ()
		{
			_actions.Clear ();
		}
	}
}
