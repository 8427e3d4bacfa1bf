/*
 * An action with no behaviour of its own beyond ActionBase.
 */
using MVC.Managers;

namespace Traveling.Actions.States
{
    public class TemporaryState : ActionBase
    {
        public TemporaryState()
        {
            
        }
    }
}
