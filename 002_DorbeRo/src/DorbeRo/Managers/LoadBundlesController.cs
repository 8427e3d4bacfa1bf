/*
 * Counts bundle loads and notifies OnLoad subscribers after each one. FakeLoadBundle is the only
 * code that changes the count, and Initialize and Dispose do nothing.
 */
using System;
using Managers;

namespace DorbeRo.Managers
{
    public class LoadBundlesController : Manager
    {
        private int _loadedBundles;

        private readonly OneListener _loadListener = new OneListener();

        public LoadBundlesController()
        {
            
        }

        public event Action OnLoad
        {
            add { _loadListener.Add(value); }
            remove { _loadListener.Remove(value); }
        }

        public int LoadedBundles
        {
            get { return _loadedBundles; }
        }

        protected override void Initialize()
        {
            
        }

        public override void Dispose()
        {
            
        }

        public void FakeLoadBundle()
        {
            _loadedBundles++;
            _loadListener.Invoke();
        }
    }
}
