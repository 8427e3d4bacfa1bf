/*
 * A Task whose coroutine ignores both constructor arguments and yields one zero-length TaskWait;
 * OnFinalize is virtual so subclasses can add their own steps.
 */
using System.Collections;
using Match2.Tasks;
using Match2.Views;

namespace Match2.Services
{
    public class FinalizeAnimateLevelAbilityTask : Task
    { 
        public FinalizeAnimateLevelAbilityTask(AbilityItemView levelAbilityView, BaseItemView targetItemView)
        {
            _enumerator = OnFinalize();
        }
    
        protected virtual IEnumerator OnFinalize()
        {
            yield return new TaskWait(0);
        }
    }
}
