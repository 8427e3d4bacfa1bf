/*
 * Adds no members; it types the retry window's sequence data.
 */
using Traveling.UI.Windows;

namespace DorbeRo.UI.Windows
{
    public class LevelRetryWindowData : SequenceWindowData
    {

    }
}
