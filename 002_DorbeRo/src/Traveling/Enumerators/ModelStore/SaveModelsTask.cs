/*
 * Gathers the serializable managers into a new list and passes them to the save manager in a
 * single Save call on the main thread, completing synchronously.
 */
using System.Collections.Generic;
using Injection;
using DorbeRo.Managers;
using DorbeRo.Processors;
using Tasks;

namespace Traveling.Enumerators.ModelStore {
    public class SaveModelsTask : AsyncTaskBase {
        private readonly SerializableProcessorManager _serializableProcessorManager;
        private readonly ISaveManager _saveManager;

        public SaveModelsTask(IInjector injector) {
            _serializableProcessorManager =
                injector.Get<SerializableProcessorManager>();
            _saveManager = injector.Get<ISaveManager>();
            _nextThreadExecute = TaskThreadExecute.Main;
        }

        protected override void Execute() {
            base.Execute();

            // A new list is built on each run, so the save manager receives its own collection
            // rather than the processor's.
            var models = new List<ISavableManager>();
            foreach (var model in _serializableProcessorManager.SerializableManagers) {
                SaveModel(models, model);
            }

            _saveManager.Save(models);

            IsCompleted = true;
        }

        private void SaveModel(
            List<ISavableManager> modelsList,
            ISavableManager model) {
            // Null entries in the manager list are left out of what is passed to Save.
            if (null == model) {
                return;
            }

            modelsList.Add(model);
        }
    }
}
