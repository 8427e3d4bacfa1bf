/*
 * Wraps asynchronous sprite and prefab loading so that callers get one callback, either right away
 * when the asset is ready or later on completion. The InitView overloads instantiate a loaded
 * prefab and pass the new GameObject to an optional callback. One overload creates and injects a
 * mediator of the requested type and mediates the prefab's view component. A second also assigns
 * data before mediating, and the third just returns the view component without a mediator.
 */
using Base.Managers;
using Injection;
using MVC.Mediator;
using MVC.Unity;
using System;
using UnityEngine;
using DorbeRo.UI.Windows;

namespace DorbeRo.Managers
{
    public class LoadPrefabHelpManager : ILoadPrefabHelpManager
    {
        [Inject] private PrefabManager _prefabManager;
        [Inject] private ISpriteManager _spriteManager;
        [Inject] private IInjector _injector;

        public void LoadSprite(string prefabName, Action<AsyncSprite> callback)
        {
            var asyncSprite = _spriteManager.GetSprite(prefabName, null);
            
            // When the sprite is already loaded, the callback runs synchronously inside this call,
            // so callers must not assume it runs later.
            if (asyncSprite.IsLoaded)
            {
                callback(asyncSprite);
            }
            else
            {
                asyncSprite.Loaded += callback;
            }
        }

        public void LoadPrefab(string prefabName, Action<PrefabResult> callback, PrefabPriority priority = PrefabPriority.Normal)
        {
            var result = _prefabManager.Get(prefabName, false, priority);
            
            // Prefab results follow the same rule: the callback either runs inside this call or is
            // attached to COMPLETE.
            if (result.IsCompleted)
            {
                callback(result);
            }
            else
            {
                result.COMPLETE += callback;
            }
        }

        public T1 InitView<T1, T2>(PrefabResult result, Action<GameObject> instantiateCallback, Action<T2> viewCallback = null)
            where T1 : IMediator
        {
            // The instance exists before the mediator does, so instantiateCallback receives the
            // bare GameObject before any mediation.
            var asyncPrefab = result.Instantiate();
            if (instantiateCallback != null)
            {
                instantiateCallback(asyncPrefab);
            }

            // The mediator is built by reflection, which needs a parameterless constructor. Its
            // [Inject] fields are filled before Mediate, so its dependencies are present when it
            // attaches to the view.
            var mediator = (IMediator) Activator.CreateInstance(typeof(T1));
            _injector.Inject(mediator);
            
            // GetComponent searches only the instance's root object, not its children.
            var view = asyncPrefab.GetComponent<T2>();
            mediator.Mediate(view);
            if (viewCallback != null)
            {
                viewCallback(view);
            }
            
            return (T1)mediator;
        }

        public TMediator InitView<TMediator, TView, TData>(PrefabResult result, Action<GameObject> instantiateCallback, Action<TView> viewCallback, TData data) 
            where TMediator : IMediatorWithData<TView, TData>
        {
            var asyncPrefab = result.Instantiate();
            if (instantiateCallback != null)
            {
                instantiateCallback(asyncPrefab);
            }

            var mediator = (IMediatorWithData<TView,TData>) Activator.CreateInstance(typeof(TMediator));
            _injector.Inject(mediator);
            
            var view = asyncPrefab.GetComponent<TView>();
            // Data is assigned before Mediate, so the mediator already holds it while attaching to
            // the view.
            mediator.Data = data;
            mediator.Mediate(view);
            if (viewCallback != null)
            {
                viewCallback(view);
            }
            
            return (TMediator)mediator;
        }
        
        /// <summary>
        /// No mediator is created here; the caller receives only the view component.
        /// </summary>
        public TView InitView<TView>(PrefabResult result,
            Action<GameObject> instantiateCallback, Action<TView> viewCallback)
        {
            var asyncPrefab = result.Instantiate();
            if (instantiateCallback != null)
            {
                instantiateCallback(asyncPrefab);
            }
            
            var view = asyncPrefab.GetComponent<TView>();

            if (viewCallback != null)
            {
                viewCallback(view);
            }
            
            return view;
        }
    }
}
