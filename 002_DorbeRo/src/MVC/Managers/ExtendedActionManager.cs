/*
 * Exposes the base manager's live action list to callers.
 */
using System.Collections.Generic;

namespace MVC.Managers
{
    public sealed class ExtendedActionManager : ActionManager
    {
        public List<ActionBase> Actions
        {
            get { return _actions;}
        }
    }
}
