/*
 * Declares the settings screen state, which only reports its state type.
 */
namespace TelreVex.MagicBakery
{
    public class SettingsState : BaseState
    {
        public override StateType type 
        { 
            get { return StateType.Settings; } 
        }
    }
}
