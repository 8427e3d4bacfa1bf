/*
 * Window data that lets the welcome window take part in a window sequence.
 */
using Traveling.UI.Windows;

using UnityEngine;

namespace DorbeRo.UI.Windows
{
    public class TopScoresWelcomeWindowData : SequenceWindowData
    {
        public TopScoresWelcomeWindowData()
        {
        }
    }
}
