/*
 * Unity view for the level-ability button. It exposes the progress bar, particle, lock, attention
 * and container objects to its mediator and drives the animator triggers for idle, charge and
 * splash. Button clicks and the splash-end notification are re-raised as OneListener-backed
 * events, and the click wiring exists only while the component is enabled.
 */
using Base.Managers;
using Base.UI;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Constants;
using DorbeRo.Enums;
using DorbeRo.Hint;
using System;
using DG.Tweening;
using MVC.Unity;

namespace DorbeRo.UI.HUD
{
	public class LevelAbilityView : MonoBehaviour
	{
		[SerializeField] 
		private ButtonBehaviour _button;
        [SerializeField] 
        private Animator _animator;
        [SerializeField] 
        private GameObject _container;
        [SerializeField] 
        private ImageOverride _progressBar;
        [SerializeField]
        private RectTransform _particleInProgress;
        [SerializeField]
        private Image _millObject;
        [SerializeField]
        private GameObject _lockObject;
        [SerializeField]
        private GameObject _attentionSystem;
        /// <summary>
        /// Backs ClickedSignal. It is connected to the button in OnEnable and disconnected in
        /// OnDisable, so clicks reach subscribers only while the view is active.
        /// </summary>
        private readonly OneListener _clickedSignal = new OneListener();
        private readonly OneListener _splashEnd = new OneListener();
        
        public event Action ClickedSignal
        {
            add { _clickedSignal.Add(value); }
            remove { _clickedSignal.Remove(value); }
        }
        
        public event Action splashEnd
        {
            add { _splashEnd.Add(value); }
            remove { _splashEnd.Remove(value); }
        }
        public ImageOverride ProgressBar => _progressBar;
        public RectTransform ParticleInProgress => _particleInProgress;
        public Image MillObject => _millObject;
        public GameObject LockObject => _lockObject;
        public GameObject AttentionSystem => _attentionSystem;
        public GameObject Container => _container;
        private void OnEnable()
        {
            UIUtils.AddClickListener(_button, _clickedSignal);
        }

        private void OnDisable()
        {
            UIUtils.RemoveClickListener(_button, _clickedSignal);
        }

        /// <summary>
        /// Public entry that raises splashEnd. The mediator reacts by returning to idle and zeroing
        /// the bar.
        /// </summary>
        public void OnSplashEnd()
        {
            _splashEnd.Invoke();
        }
        
        public void PlaySplash()
        {
            _animator.SetTrigger("Splash");
        }
        
        public void PlayIdle()
        {
            // Skipped when no animator is assigned, so calling it on a view without one does
            // nothing.
            if (_animator != null)
                _animator.SetTrigger(AnimationConstants.IDLE);
        }
        
        public void PlayCharge()
        {
            if(_animator!=null)
                _animator.SetTrigger("Charge");
        }
        
    }
}
