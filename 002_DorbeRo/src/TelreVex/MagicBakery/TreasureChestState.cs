/*
 * Declares the treasure chest screen state, which only reports its state type.
 */
namespace TelreVex.MagicBakery
{
    public class TreasureChestState : BaseState
    {
        public override StateType type
        {
            get { return StateType.TreasureChest; }
        }

    }
}
