/*
 * Requests one prefab from the prefab manager and completes when the load result finishes,
 * exposing that result as Result.
 */
using MVC.Unity;

namespace Traveling.Enumerators {
    public class PreloadPrefabTask : AsyncTaskBase {
        private readonly IPrefabManager _prefabManager;
        private readonly string _prefabId;
        private readonly PrefabPriority _priority;

        public PreloadPrefabTask(
            IPrefabManager prefabManager,
            string prefabId,
            PrefabPriority priority = PrefabPriority.Normal) {
            _prefabManager = prefabManager;
            _prefabId = prefabId;
            _priority = priority;
        }

        /// <summary>
        /// Null until the load completes.
        /// </summary>
        public PrefabResult Result { get; private set; }

        protected override void Execute() {
            base.Execute();

            var result = _prefabManager.Get(_prefabId, true, _priority);
            // Subscribing first and then checking IsCompleted covers both a result that finishes
            // later and one that was already complete when returned.
            result.COMPLETE += OnPrefabLoadedCallback;
            if (result.IsCompleted) {
                OnPrefabLoadedCallback(result);
            }
        }

        private void OnPrefabLoadedCallback(PrefabResult result) {
            Result = result;
            IsCompleted = true;
        }
    }
}
