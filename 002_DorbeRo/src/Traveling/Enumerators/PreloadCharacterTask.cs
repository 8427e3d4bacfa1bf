/*
 * Spawns the character at the origin with a null parent argument and despawns it as soon as it
 * reports being spawned. The task completes right after Spawn, without waiting for that event.
 */
using UnityEngine;
using Injection;
using DorbeRo.Managers;

namespace Traveling.Enumerators {
    public class PreloadCharacterTask : AsyncTaskBase {
        private readonly ICharacterManager _characterManager;

        public PreloadCharacterTask(IInjector injector) {
            _characterManager = injector.Get<ICharacterManager>();
        }

        protected override void Execute() {
            base.Execute();
            _characterManager.OnSpawned += OnCharacterSpawnedCallback;
            _characterManager.Spawn(Vector3.zero, null);
            IsCompleted = true;
        }

        private void OnCharacterSpawnedCallback() {
            _characterManager.OnSpawned -= OnCharacterSpawnedCallback;
            _characterManager.Despawn();
        }
    }
}
