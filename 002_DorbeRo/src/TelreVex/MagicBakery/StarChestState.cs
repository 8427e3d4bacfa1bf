/*
 * Declares the star chest screen state, which only reports its state type.
 */
namespace TelreVex.MagicBakery
{
    public class StarChestState : BaseState
    {
        public override StateType type
        {
            get { return StateType.StarChest; }
        }
    }
}
