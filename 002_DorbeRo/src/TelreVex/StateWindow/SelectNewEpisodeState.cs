/*
 * Declares the episode selection state, which only reports its state type from the MagicBakery
 * state enumeration.
 */
namespace TelreVex.StateWindow
{
    public class SelectNewEpisodeState : TelreVex.MagicBakery.BaseState
    {
        public override TelreVex.MagicBakery.StateType type
        {
            get { return TelreVex.MagicBakery.StateType.SelectNewEpisode; }
        }
    }
}
