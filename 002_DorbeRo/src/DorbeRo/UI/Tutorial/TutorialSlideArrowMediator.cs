/*
 * Plays a looping tutorial hand gesture that slides from one point to another with a DOTween
 * sequence. Transition builds the sequence and subscribes TickHandler to the timer. On each tick
 * the hand is hidden and the sequence rewound while the player presses the mouse or touches the
 * screen; afterwards the hand is shown again and the sequence replayed or rebuilt. Stop kills
 * every tween tagged with this mediator and resets the state so the next Transition starts clean.
 * Move start, update and completion are passed on through the ON_* events.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using MVC.Managers;
using UnityEngine;
using DorbeRo.Managers;
using Utilities;

namespace DorbeRo.UI.Tutorial
{
    public sealed class TutorialSlideArrowMediator : TutorialMediator<TutorialSlideArrowView>
    {
        [Injection.Inject] private global::Managers.ITimer _timer;
        [Injection.Inject] private IAudioManager _audioManager;

        private Vector3 _from;
        private Vector3 _to;
        private Sequence _sequence;
        /// <summary>
        /// Screen width scaled to a 1920-pixel reference, times 10: 10 units per second at 1920
        /// pixels, 5 at 960.
        /// </summary>
        private readonly float _handSpeed;
        /// <summary>
        /// False while a sequence is being built or has been postponed. When it is false, SetActive
        /// rebuilds the sequence instead of resuming it.
        /// </summary>
        private bool _valid = true;
        private OneListener _onCompleteMove = new OneListener();
        private OneListener _onUpdateMove = new OneListener();
        private OneListener _onStartMove = new OneListener();

        /// <summary>
        /// False while TickHandler sees input. In that state Transition only stores the endpoints.
        /// </summary>
        private bool _active = true;

        public TutorialSlideArrowMediator() : base(isShowedOnStart: true)
        {
            _handSpeed = (Screen.width / 1920f) * 10;
        }

        public event Action ON_COMPLETE_MOVE
        {
            add { _onCompleteMove.Add(value); }
            remove { _onCompleteMove.Remove(value); }
        }

        public event Action ON_UPDATE_MOVE
        {
            add { _onUpdateMove.Add(value); }
            remove { _onUpdateMove.Remove(value); }
        }

        public event Action ON_START_MOVE
        {
            add { _onStartMove.Add(value); }
            remove { _onStartMove.Remove(value); }
        }

        public float HandSpeed
        {
            get { return _handSpeed; }
        }

        public void Transition(Vector3 from, Vector3 to)
        {
            _from = from;
            _to = to;
            // Equal z keeps the move in one plane.
            _to.z = _from.z;

            _valid = false;

            // While input hides the hand, the endpoints are kept and _valid stays false, so
            // SetActive later calls Transition again.
            if (!_active)
            {
                return;
            }

            // Stop kills the previous sequence and unsubscribes TickHandler, so the += below never
            // stacks.
            Stop();

            _timer.TICK += TickHandler;

            Target.gameObject.SetActive(true);
            Target.SetActive(true);
            Target.Alpha = 1;
            Target.transform.position = _from;

            _sequence = DOTween.Sequence();
            // -1 loops forever. One pass lasts 1.45 s plus the move time: 0.5 fade-in, 0.4 pause,
            // the move, 0.15 pause, 0.2 fade-out, 0.2 pause.
            _sequence.SetLoops(-1);
            
            var tween = DOTween.To(() => Target.SpriteIndex, x => Target.SpriteIndex = x, 0, 0);
            _sequence.Append(tween);

            // Alpha is zeroed now so the hand stays invisible until the fade-in runs.
            Target.Alpha = 0;
            var tween2 = DOTween.To(() => Target.Alpha, x => Target.Alpha = x, 1f, 0.5f);
            _sequence.Append(tween2);

            Target.SpriteIndex = 0;
            var tween3 = DOTween.To(() => Target.SpriteIndex, x => Target.SpriteIndex = x, 1, 0);
            _sequence.Append(tween3);

            _sequence.AppendCallback
            (
                () =>
                {
                    // The spot pop-in runs as its own short sequence outside _sequence. That is
                    // why the spot is hidden explicitly in Stop and when input hides the hand.
                    var seq = DOTween.Sequence();
                    seq.AppendCallback(() => { Target.Spot.gameObject.SetActive(true); });
                    seq.Append(Target.Spot.DOScale(0.4f, 0.1f));
                }
            );

            _sequence.AppendInterval(0.4f);

            // Example: a distance of 5 on a 1920-wide screen gives 5 / 10 = 0.5 s.
            // Vector2.Distance ignores z.
            var distance = Vector2.Distance(_from, _to);
            _sequence.Append(Target.transform
                .DOMove(_to, distance / _handSpeed)
                .OnComplete(OnCompleteMove)
                .OnUpdate(OnUpdateMove)
                .OnStart(OnStartMove));

            var tween4 = DOTween.To(() => Target.SpriteIndex, x => Target.SpriteIndex = x, 0, 0);
            _sequence.Append(tween4);

            _sequence.AppendCallback
            (
                () =>
                {
                    var seq = DOTween.Sequence();
                    seq.Append(Target.Spot.DOScale(0, 0.1f));
                    seq.AppendCallback(() => { Target.Spot.gameObject.SetActive(false); });
                }
            );

            _sequence.AppendInterval(0.15f);

            var tween5 = DOTween.To(() => Target.Alpha, x => Target.Alpha = x, 0f, 0.2f);
            _sequence.Append(tween5);

            _sequence.AppendInterval(0.2f);
            // Tagging with this lets Stop kill the sequence via DOTween.Kill(this).
            ProcessTween(_sequence);

            _valid = true;
        }

        private void OnCompleteMove()
        {
            _onCompleteMove.SafeInvoke();
        }

        private void OnUpdateMove()
        {
            _onUpdateMove.SafeInvoke();
        }

        private void OnStartMove()
        {
            _onStartMove.SafeInvoke();
        }

        private void TickHandler()
        {
            // Any held, pressed or released left mouse button, or any touch this frame, hides the
            // hand.
            SetActive = !(Input.GetMouseButton(0) ||
                          Input.GetMouseButtonUp(0) ||
                          Input.GetMouseButtonDown(0) ||
                          Input.touchCount > 0);
        }

        /// <summary>
        /// Only unsubscribes. The sequence keeps its current state, and input no longer hides or
        /// shows the hand.
        /// </summary>
        public void StopTickHandler()
        {
            _timer.TICK -= TickHandler;
        }

        private bool SetActive
        {
            set
            {
                // Acts only on a change, so ticks that keep the same state do nothing.
                if (_active != value)
                {
                    _active = value;
                    Target.gameObject.SetActive(value);

                    // Before the first Transition, only the object is toggled.
                    if (null == _sequence)
                    {
                        return;
                    }

                    if (value)
                    {
                        if (_valid)
                        {
                            _sequence.PlayForward();
                        }
                        else
                        {
                            Transition(_from, _to);
                        }
                    }
                    else
                    {
                        // Rewind with includeDelay true returns to the start and pauses, so the
                        // next show plays from the beginning.
                        _sequence.Rewind(true);
                        Target.Spot.gameObject.SetActive(false);
                    }
                }
            }
        }

        public void Stop()
        {
            if (null == _sequence)
            {
                return;
            }

            Target.SetActive(false);
            Target.Spot.gameObject.SetActive(false);
            // Target.SetActive(false) is the view's own method, separate from the root object's
            // active state, which is switched back on here.
            Target.gameObject.SetActive(true);
            _timer.TICK -= TickHandler;
            // Restored to true so that a later Transition builds at once, even if Stop ran while
            // the hand was hidden.
            _active = true;
            DOTween.Kill(this);
            _sequence = null;
        }

        private void ProcessTween(Tween tween)
        {
            tween.SetId(this);
        }
    }
}
