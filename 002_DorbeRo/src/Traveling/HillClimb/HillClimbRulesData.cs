/*
 * Sequence window data for the hill climb rules window, adding nothing.
 */
using Traveling.UI.Windows;

namespace Traveling.HillClimb
{
    public class HillClimbRulesData : SequenceWindowData
    {
    }
}
