/*
 * Sequence data for the top-scores rules window, adding no members.
 */
using Traveling.UI.Windows;

namespace DorbeRo.UI.Windows
{
    public sealed class TopScoresRulesWindowData : SequenceWindowData
    {
        
    }
}
