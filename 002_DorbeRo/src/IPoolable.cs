/*
 * Pooled object with a string id, spawn/despawn hooks and a destroy event.
 */
using System;
using UnityEngine;

public interface IPoolable
{
    event Action<string> OnDestroyListener;

    string id { get; }

    void OnSpawn(Transform parent);
    void OnDespawn();
}
