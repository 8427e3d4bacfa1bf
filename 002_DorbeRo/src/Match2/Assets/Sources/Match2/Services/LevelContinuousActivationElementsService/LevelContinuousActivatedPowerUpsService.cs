/*
 * Keeps a running count of activated power-ups for the level. Each time the game board reports
 * that a power-up has finished playing, it raises the items-destroyed event with that count,
 * unless match finalization has already set Finish. Adding to the count also subscribes the
 * handler. Dispose unsubscribes the handler and zeroes the count.
 */
namespace Match2.Assets.Sources.Match2.Services.LevelContinuousActivationElementsService
{
    using Match2Events = global::Match2.Match2Events;
    using BaseService = global::Match2.Services.BaseService;

    public class LevelContinuousActivatedPowerUpsService : BaseService
    {
        private int _activatedCount;

        public LevelContinuousActivatedPowerUpsService()
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            Reset();
        }

        public override void Dispose()
        {
            _services.GameBoardEvents.ON_FINISH_PLAY_POWER_UP -= OnPowerUpComplete;
            Reset();
        }

        public void PlusActivatedPowerUpCount(int value)
        {
            _activatedCount += value;
            // Removing before adding means repeated calls leave one subscription from this method
            // rather than stacking handlers that would each raise the event.
            _services.GameBoardEvents.ON_FINISH_PLAY_POWER_UP -= OnPowerUpComplete;
            _services.GameBoardEvents.ON_FINISH_PLAY_POWER_UP += OnPowerUpComplete;
        }

        public void Reset()
        {
            _activatedCount = 0;
        }

        private void OnPowerUpComplete()
        {
            // The count is not cleared here, so each later completion reports the accumulated
            // total until Reset runs.
            if (!_services.Match2Finalization.Finish)
                Match2Events.ItemsDestroyed(_activatedCount);
        }
    }
}
