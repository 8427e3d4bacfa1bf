/*
 * Loads an asset of a given type from a Resources path synchronously in Execute, passes it to the
 * callback and completes in the same step.
 */
using System;
using Tasks;
using UnityEngine;

namespace Traveling.Enumerators
{
    public class LoadFromResourcesTask : AsyncTaskBase
    {
        private readonly string _path;
        private readonly Type _type;
        private readonly Action<object> _callback;
        private ResourceRequest _result;

        public LoadFromResourcesTask(string path, Type type, Action<object> callback)
        {
            _path = path;
            _type = type;
            _callback = callback;
        }

        protected override void Execute()
        {
            base.Execute();
            var loadedResource = Resources.Load(_path, _type);
            // Resources.Load returns null when no asset of that type exists at the path, so the
            // callback receives null in that case.
            _callback(loadedResource);
            IsCompleted = true;
        }

        private void OnCompletedCallback(AsyncOperation result)
        {
            _result.completed -= OnCompletedCallback;
            _callback(_result.asset);
            IsCompleted = true;
        }
    }
}
