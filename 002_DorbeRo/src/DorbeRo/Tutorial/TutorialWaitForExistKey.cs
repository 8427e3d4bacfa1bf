/*
 * Completes once the UI link storage holds the given key. If the key is already there, Do
 * completes at once; otherwise completion waits for LINK_ADDED to report that key.
 */
using Base.Managers;
using UnityEngine;
using DorbeRo.Managers;

namespace DorbeRo.Tutorial
{
    public class TutorialWaitForExistKey : TutorialAction
    {
        protected readonly UILinkKey Key;

        public TutorialWaitForExistKey(UILinkKey key)
        {
            Key = key;
        }

        public override void Dispose()
        {
            base.Dispose();
            _uiLinkStorageManager.LINK_ADDED -= OnLinkAdded;
        }

        public override bool Do()
        {
            if (_uiLinkStorageManager.HasKey(Key))
            {
                return OnLinkExisted();
            }
            else
            {
                _uiLinkStorageManager.LINK_ADDED += OnLinkAdded;
            }

            return false;
        }

        private void OnLinkAdded(UILinkKey key, Component component)
        {
            if (key == Key)
            {
                OnLinkExisted();
            }
        }

        /// <summary>
        /// Subclasses can override this to change what happens when the key appears. The base
        /// version completes and returns true, so Do reports immediate completion.
        /// </summary>
        protected virtual bool OnLinkExisted()
        {
            Complete(true);
            return true;
        }
    }
}
