/*
 * Loads prefabs and sprites through callbacks, then turns a loaded PrefabResult into a mediator or
 * view, reporting the instantiated GameObject through a callback.
 */
using System;
using MVC.Mediator;
using MVC.Unity;
using UnityEngine;

namespace DorbeRo.Managers
{
    public interface ILoadPrefabHelpManager
    {
        void LoadPrefab(string prefabName, Action<PrefabResult> callback, PrefabPriority priority = PrefabPriority.Normal);
        void LoadSprite(string prefabName, Action<AsyncSprite> callback);
        T1 InitView<T1, T2>(PrefabResult result, Action<GameObject> instantiateCallback, Action<T2> viewCallback = null) where T1 : IMediator;

        /// <summary>
        /// Variant whose mediator also receives a data object of type TData alongside its view.
        /// </summary>
        TMediator InitView<TMediator, TView, TData>(PrefabResult result, Action<GameObject> instantiateCallback,
            Action<TView> viewCallback, TData data) where TMediator : UI.Windows.IMediatorWithData<TView, TData>;

        TView InitView<TView>(PrefabResult result, Action<GameObject> instantiateCallback, Action<TView> viewCallback);
    }
}
