/*
 * Calls Reset on each serializable manager in list order on the main thread and completes
 * synchronously; unlike the load and save tasks, it receives the processor manager directly
 * instead of through the injector.
 */
using DorbeRo.Processors;
using Tasks;

namespace Traveling.Enumerators.ModelStore {
    public class ResetAllModelsTask : AsyncTaskBase {
        private readonly SerializableProcessorManager _serializableProcessorManager;

        public ResetAllModelsTask(SerializableProcessorManager serializableProcessorManager) {
            _serializableProcessorManager = serializableProcessorManager;
            _nextThreadExecute = TaskThreadExecute.Main;
        }

        protected override void Execute() {
            base.Execute();

            for (var i = 0;
                i < _serializableProcessorManager.SerializableManagers.Count;
                i++) {
                _serializableProcessorManager.SerializableManagers[i].Reset();
            }

            IsCompleted = true;
        }
    }
}
