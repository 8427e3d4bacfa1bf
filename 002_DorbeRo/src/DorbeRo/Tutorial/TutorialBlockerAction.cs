/*
 * Turns the tutorial camera on or off and, in the same step, fades the screen around the given UI
 * keys or removes that fade. When enabling, the action completes from the fade manager's callback.
 * When disabling, it unfades and reports completion at once by returning true.
 */
using System;
using System.Collections.Generic;
using Base.Managers;
using Injection;
using MVC.Unity;
using Tasks;
using Tasks.Impl;
using Traveling.Managers.Tutorials;
using Traveling.UI.Components;
using UnityEngine;
using UnityEngine.UI;
using Dorbero.Managers.Fade;
using DorbeRo.Managers;
using DorbeRo.Tutorial;
using Object = UnityEngine.Object;

namespace DorbeRo.Tutorial
{
    public sealed class TutorialBlockerAction:TutorialAction
    {
        [Inject]
        private IFadeManager _fadeManager;

        [Inject]
        private TutorialCameraComponent _tutorialCameraComponent;

        private bool _enable;
        private float _power;

        private List<UILinkKey> _keys;
        
        public TutorialBlockerAction(bool enable, List<UILinkKey> keys = null, float power = -1f)
        {
            _enable = enable;
            // A null key list becomes an empty one, so Fade always receives a list.
            _keys = keys ?? new List<UILinkKey>();
            // The default of -1 is passed unchanged to Fade; the UnFade call below is also given
            // -1.
            _power = power;
        }
        
        public override bool Do()
        {
            _tutorialCameraComponent.IsActive = _enable;
            if (_enable)
            {
                _fadeManager.Fade(_keys, true, OnFadeComplete, _power);
            }
            else
            {
                _fadeManager.UnFade(true, -1f);
                return true;
            }
            
            return false;
        }

        private void OnFadeComplete()
        {
            Complete();
        }
    }
}
