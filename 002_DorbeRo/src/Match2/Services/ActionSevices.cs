/*
 * Tracks running actions. AddAction stores each action and starts it immediately with this service
 * and the shared contexts, RemoveAction drops it from the list, and Dispose clears the whole list.
 */
namespace Match2.Services
{
   using global::System.Collections.Generic;

    public class ActionSevices : BaseService
    {
        protected readonly List<ActionBase> _actions = new List<ActionBase>();

        public ActionSevices()
        {
        }

        public void AddAction(ActionBase action)
        {
            _actions.Add(action);
            action.Run(this, _contexts, _services);
        }

        internal void RemoveAction(ActionBase action)
        {
            _actions.Remove(action);
        }

        public override void Dispose ()
        {
            _actions.Clear();
        }
    }
}
