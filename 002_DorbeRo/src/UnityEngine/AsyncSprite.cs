using System;
using MVC.Unity;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// A sprite that loads in the background through a PrefabResult. Loaded fires when the load
    /// ends, with or without success; images show the spinner while it loads.
    /// </summary>
    public sealed class AsyncSprite
    {
        private readonly Func<PrefabResult> _load;
        private readonly ImageOverrideSpinnerManager _spinnerManager;
        private readonly OneListener<AsyncSprite> _loaded = new OneListener<AsyncSprite>();

        private PrefabResult _result;

        public AsyncSprite(Func<PrefabResult> load, ImageOverrideSpinnerManager spinnerManager)
        {
            _load = load;
            _spinnerManager = spinnerManager;
            // Loading starts in the constructor. If it completes at once, Loaded fires before
            // anyone can subscribe; check IsLoaded after subscribing.
            Reload();
        }

        public event Action<AsyncSprite> Loaded
        {
            add { _loaded.Add(value); }
            remove { _loaded.Remove(value); }
        }

        public Sprite Sprite { get; private set; }
        public bool IsLoaded => Sprite != null;
        public bool IsLoading => _result != null && !_result.IsCompleted;
        /// <summary>
        /// True both for a failed load and for one that found no sprite.
        /// </summary>
        public bool IsError => _result != null && _result.IsCompleted && Sprite == null;
        public bool IsDisposed { get; private set; }

        public void Reload()
        {
            // Reload undoes Dispose.
            IsDisposed = false;
            Sprite = null;
            _result = _load();
            // An already completed result is handled now, as COMPLETE may not fire again.
            if (_result.IsCompleted)
            {
                OnComplete(_result);
            }
            else
            {
                _result.COMPLETE += OnComplete;
            }
        }

        private void OnComplete(PrefabResult result)
        {
            // Unhooked first, whatever happens next, so each result calls back at most once.
            result.COMPLETE -= OnComplete;
            // A result from an earlier Reload, or one that lands after Dispose, is ignored, so it
            // can't replace the current sprite.
            if (result != _result || IsDisposed)
            {
                return;
            }

            // Art the loader does not hold as a sprite is a blank sprite of that name.
            Sprite = result.IsError ? null : result.Asset as Sprite ?? Resources.Load<Sprite>(result.PrefabPath ?? result.Name);
            _loaded.Invoke(this);
        }

        public void ShowLoading(ImageOverride image)
        {
            if (_spinnerManager != null)
            {
                _spinnerManager.Show(image);
            }
        }

        public void HideLoading(ImageOverride image)
        {
            if (_spinnerManager != null)
            {
                _spinnerManager.Hide(image);
            }
        }

        public void Dispose()
        {
            if (_result != null)
            {
                // Unhooked, so a late completion does nothing. Loaded listeners stay subscribed.
                _result.COMPLETE -= OnComplete;
                _result = null;
            }

            Sprite = null;
            IsDisposed = true;
        }
    }
}
