/*
 * Plays a random idle animation on a drop element once the board has gone three seconds without a
 * touch. A tick handler compares Time.time with a deadline, and any TouchItem change pushes that
 * deadline forward. When the deadline passes, one random drop-down entity plays one of three idle
 * clips, unless its view is already animating.
 */
using Entitas;
using Match2.Services;
using System.Collections.Generic;
using Match2.Views;
using Match2.Data;

using UnityEngine;
using Match2Entity = GameEntity;

namespace Match2.System {
    public class DropElementIdleAnimationSystem : BaseReactiveSystem {
        /// <summary>
        /// The unit is seconds, since the deadline is built from Time.time.
        /// </summary>
        public const int CACTUS_IDLE_DELAY = 3;

        private float _delay;

        private IGroup<Match2Entity> _dropElements;

        public DropElementIdleAnimationSystem(Contexts contexts, ServicesContext services) :
            base (contexts.game, services) { }

        public override void Initialize () {
            base.Initialize ();
            _dropElements = _gameContext.GetGroup (GameMatcher.DropDown);

            ResetTimer ();
            _services.Timer.TickManager.TICK += OnTick;
        }

        public override void Cleanup () {
            base.Cleanup ();
            _services.Timer.TickManager.TICK -= OnTick;
        }

        private void OnTick () {
            // Example: a touch at 10.0 sets the deadline to 13.0. Ticks before that return early;
            // the first tick at or after 13.0 moves the deadline to 16.0 and plays an idle.
            if (Time.time < _delay)
                return;

            ResetTimer ();
            StartRandomIdle ();
        }

        protected override ICollector<Match2Entity> GetTrigger (IContext<Match2Entity> context) {
            return context.CreateCollector (GameMatcher.TouchItem);
        }

        /// <summary>
        /// Every touch resets the timer, whatever element was touched.
        /// </summary>
        protected override bool Filter (Match2Entity entity) {
            return true;
        }

        protected override void Execute (List<Match2Entity> entities) {
            ResetTimer ();
        }

        private void ResetTimer () {
            _delay = Time.time + CACTUS_IDLE_DELAY;
        }

        private void StartRandomIdle () {
            if (_dropElements.count <= 0)
                return;
            var entities = _dropElements.GetEntities (ListPool<GameEntity>.Pop ());
            // Unity's integer Random.Range leaves out its upper bound, so the index stays inside
            // the list.
            var index = Random.Range (0, entities.Count);
            var item = entities[index];
            var view = _services.ItemViews.Pool.Get (item);

            if (!view.IsAnimationPlay)
                view.Animation = "Idle" + Random.Range (1, 4);
        }
    }
}
