/*
 * Shows one localized hint popup and hides it either after a timed delay or when its close button
 * is clicked. Mediate reads the HintData, chooses how the hint will close, starts the show
 * animation, sets the text, places the container vertically and adds the view to the notification
 * layer. The timed path polls the shared timer each tick until the deadline passes, then plays the
 * close sound and starts the hide. When the view's hide animation ends, the mediator raises its
 * own HideAnimationEnd event. UnMediate detaches all three subscriptions made here.
 */
using System;
using Managers;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.UI.Tutorial;
using DorbeRo.UI.Windows;

namespace DorbeRo.Hint
{
    public class HintMediator : BaseMediatorWithData<HintView, HintData>
    {
        [Injection.Inject]
        private ITBLocalizationManager _tbLocalizationManager;

        [Injection.Inject]
        private ISoundManager _soundManager;

        [Injection.Inject]
        private MVC.Unity.IUILayers _uiLayers;
        
        [Injection.Inject]
        private ITimer _timer;

        /// <summary>
        /// Starts with an empty handler, so raising it with no subscribers never hits a null
        /// delegate.
        /// </summary>
        public event Action HideAnimationEnd = () => { };

        /// <summary>
        /// Written nowhere in the shown code; only _endTime drives the timed close.
        /// </summary>
        private float _startTime;
        /// <summary>
        /// Absolute deadline in Time.time seconds, set only when showTime is positive.
        /// </summary>
        private float _endTime;

        public override void Mediate(object value)
        {
            base.Mediate(value);

            // A positive showTime closes the hint automatically. Zero or a negative value leaves
            // the close button as the only way to hide it. For example, showTime 3 at Time.time 10
            // gives a deadline of 13.
            if (Data.showTime > 0f)
            {
                _endTime = Time.time + Data.showTime;

                _timer.TICK += OnTick;
            }
            else
            {
                // The view's StartHide method is the handler itself, so a click goes straight to
                // the hide animation and plays no close sound.
                Target.closeClick += Target.StartHide;
            }                

            Target.StartShow();

            Target.TitleLabel = _tbLocalizationManager.Localize(Data.messageKey, Data.localeCategory);

            // Subscribed after StartShow. If the view has no animator, its show-complete event
            // fires at once, but hiding still needs StartHide.
            Target.HIDE_ANIMATION_END += OnHideAnimationEnd;

            // Only the y coordinate changes, and x is kept: Top is 440, Center is 0 and Bottom is
            // -600. Any other position leaves the layout as it was.
            if (Target.Container != null)
            {
                switch (Data.position)
                {
                    case PopupPosition.Top:
                        Target.Container.anchoredPosition = new Vector2(Target.Container.anchoredPosition.x, 440f);
                        break;
                    case PopupPosition.Center:
                        Target.Container.anchoredPosition = new Vector2(Target.Container.anchoredPosition.x, 0f);
                        break;
                    case PopupPosition.Bottom:
                        Target.Container.anchoredPosition = new Vector2(Target.Container.anchoredPosition.x, -600f);
                        break;
                }
            }

            _uiLayers.GetLayer(MVC.Unity.UILayer.NOTIFICATION).Add(Target);
        }

        private void OnTick()
        {
            // Returns on every tick until Time.time reaches the deadline.
            if (Time.time < _endTime)
            {
                return;
            }

            _soundManager.Play(AudioNames.HintCloseSound);

            // Unsubscribes before StartHide, so the sound and the hide happen once.
            _timer.TICK -= OnTick;
        
            Target.StartHide();
        }

        private void OnHideAnimationEnd()
        {
            HideAnimationEnd();
        }

        public override void UnMediate()
        {
            base.UnMediate();

            // Undoes both closing paths, because either one may have been chosen in Mediate.
            Target.HIDE_ANIMATION_END -= OnHideAnimationEnd;
            Target.closeClick -= Target.StartHide;
            _timer.TICK -= OnTick;
        }
    }
}
