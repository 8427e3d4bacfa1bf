/*
 * Contract for spawning and despawning a character under a parent, changing its skin after an
 * optional delay, and raising load, spawn, despawn and animation events.
 */
using System;
using UnityEngine;

namespace DorbeRo.Managers
{
    public interface ICharacterManager
    {
        event Action OnLoad;
        event Action OnSpawned;
        event Action OnDespawned;
        event Action<CharacterAnimationType> OnAnimation;

        void Spawn(Vector3 position, Transform parent, float scale = 1);
        void Despawn();

        void SetSkin(string name, float delay = 0f);
        void PlayAnimation(CharacterAnimationType type);
    }
}
