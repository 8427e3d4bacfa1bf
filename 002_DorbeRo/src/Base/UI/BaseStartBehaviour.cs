/*
 * A Unity start component that tunes frame rate, texture quality and power settings from device
 * memory, then installs its own and its children's components into the context. Awake sets up
 * logging and the device settings before the base startup runs. PostInitializeContext sets
 * Initialized and raises INITIALIZED. OnApplicationQuit sends the quit signal and disposes the
 * context, and PreNetSettings is a hook for subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Base.Constants;
using Base.Extensions;
using Context;
using MVC.Unity;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Base.UI
{
    public class BaseStartBehaviour : UnityStartBehaviour
    {
        #region Private Variables

        private readonly OneListener _initializedListener = new OneListener();

        #endregion

        #region Public Fields

        /// <summary>
        /// Subscribers are held in a OneListener and called from PostInitializeContext, after
        /// Initialized is already true.
        /// </summary>
        public event Action INITIALIZED
        {
            add { _initializedListener.Add(value); }
            remove { _initializedListener.Remove(value); }
        }

        public bool Initialized { get; private set; }

        #endregion

        #region Protected Methods

        protected override void AddBehaviours()
        {
        }

        protected override void Awake()
        {
            BaseLoggerExtension.Init();
            // vSync is turned off so that targetFrameRate takes effect. systemMemorySize is in
            // megabytes, so a 768 MB device runs at 30 fps with full textures, while a 512 MB
            // device also gets masterTextureLimit 1, which halves texture resolution.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 60;
            if (SystemInfo.systemMemorySize <= 1024)
            {
                Application.targetFrameRate = 30;
            }

            if (SystemInfo.systemMemorySize <= 512)
            {
                QualitySettings.masterTextureLimit = 1;
            }

            base.Awake();
        }

        protected override void PostInitializeContext()
        {
            base.PostInitializeContext();
            Initialized = true;
            _initializedListener.SafeInvoke();
        }

        protected override void PreinitializeContext()
        {
            Initialized = false;
            Screen.sleepTimeout = 0;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            Application.backgroundLoadingPriority = ThreadPriority.Low;

            Application.runInBackground = true;

            // Inactive children are included; Transform, RectTransform and UI behaviours are
            // dropped, and every remaining component is installed as an object.
            var components = new List<Component>(256);
            GetComponents(components);
            GetComponentsInChildren(true, components);

            Type[] types = {typeof (Transform), typeof (RectTransform), typeof (UIBehaviour)};
            IEnumerable<Component> filtered = components.Where(c =>
            {
                foreach (Type type in types)
                {
                    if (type.IsInstanceOfType(c))
                        return false;
                }

                return true;
            });
            Context.Install(filtered.Cast<object>().ToArray());
            PreNetSettings();
        }

        protected virtual void OnApplicationQuit()
        {
            try
            {
                if (Context != null)
                {
                    // The quit signal is read from the context, so it must run before Dispose; any
                    // failure is swallowed and is logged only in SANDBOX.
                    Context.Get<UnityApplicationBehaviour>().FireApplicationQuit();
                    Context.Dispose();
                }
            }
            catch (Exception ex)
            {
                if (Defines.SANDBOX)
                    MVC.Log.Exception(ex);
            }
        }

        #endregion

        protected virtual void PreNetSettings()
        {
        }
    }
}
