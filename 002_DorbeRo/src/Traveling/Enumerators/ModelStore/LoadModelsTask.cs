/*
 * Restores every serializable manager from the save store on the main thread. The store returns
 * saves keyed by manager type. Each manager gets its own entry, or null when none exists, so each
 * manager must treat null as having no save.
 */
using System;
using System.Collections.Generic;
using Injection;
using Tasks;
using DorbeRo.Managers;
using DorbeRo.Processors;

namespace Traveling.Enumerators.ModelStore {
    public class LoadModelsTask : AsyncTaskBase {
        private readonly SerializableProcessorManager _serializableProcessorManager;
        private readonly ISaveManager _saveManager;

        public LoadModelsTask(IInjector injector) {
            _serializableProcessorManager = injector.Get<SerializableProcessorManager>();
            _saveManager = injector.Get<ISaveManager>();
            _nextThreadExecute = TaskThreadExecute.Main;
        }

        protected override void Execute() {
            base.Execute();
            var saves = _saveManager.Load();
            foreach (var model in _serializableProcessorManager.SerializableManagers) {
                LoadModel(saves, model);
            }

            IsCompleted = true;
        }

        private void LoadModel(
            Dictionary<Type, object> saves,
            ISavableManager manager) {
            // Keys are matched by the manager's runtime type, so a save stored under a base or
            // interface type would not be found.
            if (saves.ContainsKey(manager.GetType())) {
                manager.ApplySaveDTO(
                    saves[manager.GetType()]);
            } else {
                manager.ApplySaveDTO(null);
            }
        }
    }
}
