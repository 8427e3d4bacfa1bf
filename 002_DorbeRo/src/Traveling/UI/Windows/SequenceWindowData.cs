/*
 * Window data that can carry a SequenceData. Helpers set the sequence's window, fire its ABORTED
 * or COMPLETED callback, or test its id; each does nothing or returns false when no sequence is
 * attached. The extension methods first run an optional close callback on the window data and then
 * raise or return the sequence.
 */
using System;

using Base.Managers;

namespace Traveling.UI.Windows
{
    public class SequenceWindowData : WindowData
    {
        public SequenceWindowData() { }

        public SequenceWindowData(SequenceData sequence)
        {
            Sequence = sequence;
        }

        /// <summary>
        /// The copy shares the same SequenceData object as other, and a null other leaves Sequence
        /// null.
        /// </summary>
        public SequenceWindowData(SequenceWindowData other)
        {
            if (other != null)
            {
                Sequence = other.Sequence;
            }
        }

        public SequenceData Sequence { get; set; }

        public void SetWindow(WindowId windowId)
        {
            if (Sequence != null)
            {
                Sequence.Window = windowId;
            }
        }

        public void RaiseOnSequenceAborted()
        {
            if (Sequence != null)
            {
                Sequence.ABORTED();
            }
        }

        public void RaiseOnSequenceCompleted()
        {
            if (Sequence != null)
            {
                Sequence.COMPLETED();
            }
        }

        /// <summary>
        /// Returns false when no sequence is attached.
        /// </summary>
        public bool IsSequenceId(SequenceIds id)
        {
            return Sequence != null && Sequence.Id == id;
        }
    }

    public static class SequenceWindowDataHelper
    {
        /// <summary>
        /// The close callback runs before the abort is raised. It also runs with a null windowData,
        /// since extension methods can be called on null.
        /// </summary>
        public static void RaiseOnAborted<T>(this T windowData, Action<T> closeCallback = null) where T : SequenceWindowData
        {
            T wd = windowData;

            if (closeCallback != null)
            {
                closeCallback(wd);
            }

            if (wd != null)
            {
                wd.RaiseOnSequenceAborted();
            }
        }

        public static void RaiseOnCompleted<T>(this T windowData, Action<T> closeCallback = null) where T : SequenceWindowData
        {
            T wd = windowData;

            if (closeCallback != null)
            {
                closeCallback(wd);
            }

            if (wd != null)
            {
                wd.RaiseOnSequenceCompleted();
            }
        }

        /// <summary>
        /// Runs the close callback, then returns the sequence, or null if either the window data or
        /// its sequence is missing.
        /// </summary>
        public static SequenceData GetSequenceData<T>(this T wd, Action<T> closeCallback = null) where T : SequenceWindowData
        {
            T windowData = wd;

            if (closeCallback != null)
            {
                closeCallback(windowData);
            }

            return windowData != null && windowData.Sequence != null ? windowData.Sequence : null;
        }
    }
}
