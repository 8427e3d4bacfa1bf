/*
 * Carries one popup sequence: its id, with each assignment logged at debug level, the window it
 * belongs to, and its ABORTED and COMPLETED callbacks.
 */
using System;

using Base.Managers;

using CustomDebugLogger;

namespace Traveling.UI.Windows
{
    public class SequenceData
    {
        private SequenceIds _id;

        public SequenceIds Id
        {
            get => _id;
            set
            {
                DebugLogger.D("Hierarchy PopUps - Starting : " + value);
                _id = value;
            }
        }

        public WindowId Window { set; get; }

        public Action ABORTED { set; get; }

        public Action COMPLETED { set; get; }
    }
}
