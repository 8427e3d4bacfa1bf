/*
 * Registers the match-2 managers with a context. The outer extension installs the inner one, which
 * installs a Match2StateManager and a Match2Manager.
 */
using Context;
using Match2.Managers;

namespace Match2.Extensions
{
    public class Match2Extension : IExtension
    {
        public void Extend(IContext context)
        {
            context.Install(new Match2ManagerExtension());
        }
    }
    
    public class Match2ManagerExtension : IExtension
    {
        public void Extend(IContext context)
        {
            context.Install(new Match2StateManager(),
                            new Match2Manager());
        }
    }
}
