/*
 * Once the TutorialWaitForExistKey base finds the link key, sets that element's GameObject active
 * or inactive, then returns the base class's result.
 */
using Base.Managers;
using Dorbero.Managers.Fade;
using DorbeRo.Tutorial;

namespace DorbeRo.Tutorial
{
    public sealed class TutorialEnableElementAction : TutorialWaitForExistKey
    {
        private bool _enabled;
        public TutorialEnableElementAction(UILinkKey key, bool enabled) : base(key)
        {
            _enabled = enabled;
        }

        protected override bool OnLinkExisted()
        {
            _uiLinkStorageManager.GetComponent(Key).gameObject.SetActive(_enabled);
            return base.OnLinkExisted();
        }
    }
}
