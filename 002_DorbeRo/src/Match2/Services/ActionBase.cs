namespace Match2.Services
{
    /// <summary>
    /// An action the board's action service runs: Do works, and an action that is done at once
    /// (Do returns true) leaves the service again.
    /// </summary>
    public abstract class ActionBase
    {
        protected ActionSevices Actions { get; private set; }
        protected Contexts Contexts { get; private set; }
        protected ServicesContext Services { get; private set; }

        internal void Run(ActionSevices actions, Contexts contexts, ServicesContext services)
        {
            Actions = actions;
            Contexts = contexts;
            Services = services;
            if (Do())
                Complete();
        }

        protected virtual bool Do()
        {
            return true;
        }

        protected void Complete()
        {
            Actions.RemoveAction(this);
        }
    }
}
