/*
 * Shows a shared rotating preloader sprite on ImageOverride images that have no sprite of their
 * own. Show sets the override and adds the image to a set. A POST_TICK handler turns every image
 * in the set in fixed steps, and Hide removes images and unsubscribes once the set is empty.
 * Initialize has to load the sprite before Show is called, or the override is null.
 */
using System;
using Managers;
using System.Collections.Generic;
using Injection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEngine.UI
{
    public sealed class ImageOverrideSpinnerManager : Manager
    {
        private const float PreloaderCycle = 0.6f;
        private const int Frames = 6;
        private const string PreloaderPath = "Gui/ImagePreloader/preloader_00";

        [Inject]
        private ITimer _timer;

        private Sprite _sprite;

        private readonly HashSet<ImageOverride> _spinners;

        public ImageOverrideSpinnerManager()
        {
            _spinners = new HashSet<ImageOverride>();
        }

        protected override void Initialize()
        {
            base.Initialize();

            _sprite = Resources.Load<Sprite>(PreloaderPath);
        }

        public override void Dispose()
        {
            base.Dispose();

            _timer.POST_TICK -= TimerOnPostTick;

            _sprite = null;

            _spinners.Clear();
        }

        public void Show(ImageOverride image)
        {
            if (null == image)
            {
                return;
            }

            image.sprite = null;
            image.overrideSprite = _sprite;
            image.RotationAngle = 0;

            _spinners.Add(image);

            // Removing first keeps the handler attached only once, however many images are shown.
            _timer.POST_TICK -= TimerOnPostTick;
            _timer.POST_TICK += TimerOnPostTick;
        }

        public void Hide(ImageOverride image)
        {
            if (null != image)
            {
                image.overrideSprite = null;
                image.RotationAngle = null;
                _spinners.Remove(image);
            }

            // Also drops any null entries left in the set.
            _spinners.RemoveWhere(temp => null == temp);

            if (_spinners.Count == 0)
            {
                _timer.POST_TICK -= TimerOnPostTick;
            }
        }

        private void TimerOnPostTick()
        {
            // Turns in 60-degree steps, one every 0.1 s. Example: Time.time 0.35 gives floor(0.35
            // / 0.6 * 6) = 3, then 3 % 6 = 3, times 60 = 180, so each spinner gets -180.
            int offset = (int)(Mathf.Floor(Time.time / PreloaderCycle * Frames) % Frames * (360f / Frames));
            foreach (var spinner in _spinners)
            {
                if(null == spinner) continue;
                // Once an image has its own sprite, the spinner look is removed, but the image
                // stays in the set until Hide is called.
                if (null != spinner.sprite)
                {
                    spinner.overrideSprite = null;
                    spinner.RotationAngle = null;
                }
                else
                {
                    spinner.RotationAngle = -offset;
                }
            }
        }
    }
}
