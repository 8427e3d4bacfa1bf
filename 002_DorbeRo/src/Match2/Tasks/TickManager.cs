/*
 * Exposes three events, TICK, POST_TICK and Fixed_TICK, each backed by its own OneListener rather
 * than a delegate field. It raises them when the owner calls Tick, PostTick or FixedTick. Through
 * OneListener, adding a handler that is already present moves it rather than adding it twice.
 * Handlers removed during a raise are skipped if not yet reached, and handlers added during a
 * raise are first called on the next one.
 */
using System;
using Match2.Utilities;


namespace Match2.Tasks
{
    public sealed class TickManager : ITick
    {
        private readonly OneListener _tickListener = new OneListener();
        private readonly OneListener _postTickListener = new OneListener();
        private readonly OneListener _fixedTickListener = new OneListener();


        public event Action TICK
        {
            add { _tickListener.Add(value); }
            remove { _tickListener.Remove(value);  }
        }

        public event Action POST_TICK
        {
            add { _postTickListener.Add(value); }
            remove { _postTickListener.Remove(value); }
        }

        public event Action Fixed_TICK
        {
            add { _fixedTickListener.Add(value); }
            remove { _fixedTickListener.Remove(value); }
        }

        //--------------------------------------------------
        public void Tick()
        {
            OnTick();
        }
        public void PostTick()
        {
            OnPostTick();
        }
        public void FixedTick()
        {
            OnFixedTick();
        }

        //--------------------------------------------------
        private void OnTick()
        {
            _tickListener.Invoke();
        }

        private void OnPostTick()
        {
            _postTickListener.Invoke();
        }

        private void OnFixedTick()
        {
            _fixedTickListener.Invoke();
        }
    }
}
