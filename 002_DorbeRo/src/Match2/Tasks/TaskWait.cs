/*
 * Waits a set time by comparing Environment.TickCount with a finish time fixed at construction.
 * MoveNext stays true while milliseconds remain, and Current reports them, floored at 0. Example:
 * created at tick 1000 with 250 ms, at tick 1100 it reports 150.
 */
using System;
using Tasks;


namespace Match2.Tasks
{
    public class TaskWait : TaskInstruction
    {
        private readonly int _finishTime;

        public TaskWait(int milliseconds)
        {
            _finishTime = Environment.TickCount + milliseconds;
        }

        public TaskWait(float seconds)
        {
            _finishTime = Environment.TickCount + (int) (seconds * 1000);
        }

        private int RemainigTime
        {
            get { return Math.Max(0, _finishTime - Environment.TickCount); }
        }

        public override object Current
        {
            get { return RemainigTime; }
        }

        public override bool MoveNext()
        {
            return RemainigTime > 0;
        }

        public override string ToString()
        {
            return base.ToString() + ":" + RemainigTime;
        }
    }
}
