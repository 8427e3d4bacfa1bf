/*
 * Data for the level-start window; adds nothing to SequenceWindowData.
 */
namespace DorbeRo.UI.Windows
{
    using global::Traveling.UI.Windows;

    public class LevelStartWindowData : SequenceWindowData
    {
    }
}
