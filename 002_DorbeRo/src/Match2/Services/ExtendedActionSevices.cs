/*
 * Exposes the protected action list itself, so any change made through Actions changes the
 * service's list.
 */
namespace Match2.Services
{
   using global::System.Collections.Generic;
    
    public sealed class ExtendedActionSevices : ActionSevices
    {
        public ExtendedActionSevices()
        {
        }

        public List<ActionBase> Actions
        {
            get { return _actions; }
        }
    }
}
