/*
 * Tracks the player's lives: a count capped by the config maximum, a countdown that regenerates
 * one life per LifeRegenerationTime, and a separate unlimited-lives window. A one-second timer
 * tick counts both down, while application resume and RecalculateLife recompute them from
 * wall-clock timestamps to catch up time spent away. Every net change in count is queued as a
 * server request and announced through OnChange. State is persisted through GetSaveDTO and
 * ApplySaveDTO. Reset only flags a refill that Init applies, so Init must run after Reset for the
 * refill to take effect.
 */
using Injection;
using Localization;
using Managers;
using MVC.Applications;
using System;
using Traveling.HillClimb;
using Traveling.Tasks.ServerRequests.Progress;
using Traveling.Tasks.Utils;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Utils;

namespace DorbeRo.Managers
{
    [Serializable]
    public sealed class LivesManager : IInitializeManager, ILoseWarningManager, ILivesManager, ISavableManager
    {
        
        public int MaxLivesCount
        {
            get { return _localDataManager.Config.maxLives; }
        }

        public TimeSpan LifeRegenerationTime
        {
            get { return _localDataManager.Config.singleLifeTimeRegeneration; }
        }

        /// <summary>
        /// This caps how long unlimited lives may last, built from a whole number of days in the
        /// config.
        /// </summary>
        private TimeSpan UnlimLivesBoostMaxSeconds
        {
            get { return new TimeSpan(_localDataManager.Config.maxUnlimLivesDurationDays,0,0,0); }
        }

        public bool IsUnlimitedLives
        {
            get { return UnlimLivesEndTime > TimeHelper.UtcNow(); }
        }

        public bool IsNoLives
        {
            get { return LivesCount <= 0; }
        }

        public bool IsFullLives
        {
            get { return LivesCount.Equals(MaxLivesCount); }
        }

        [Inject] private ITimer _timer;
        [Inject] private IInjector _injector;
        [Inject] private IApplication _applicationBehaviour;
        [Inject] private ILocalDataManager _localDataManager;
        [Inject] ICrownRushManager _crownRushManager;
        [Inject] ITopScoresManager _topScoresManager;
        [Inject] IHillClimbManager _hillClimbManager;
        [Inject] private IManageableTaskScheduler _manageableTaskScheduler;

        [NonSerialized] private readonly OneListener _changeListener = new OneListener();

        /// <summary>
        /// This one-second step is subtracted from the countdowns on each timer tick.
        /// </summary>
        private readonly TimeSpan Second = new TimeSpan(0, 0, 1);
        
        public int LivesCount { get; private set; }
        
        public DateTime NewLifeReceiveTime { get; private set; }
        
        public DateTime UnlimLivesEndTime { get; private set; }
        
        /// <summary>
        /// These countdowns are decremented per tick: one toward the next regenerated life, the
        /// other toward the end of unlimited lives. IncrementLives and UpdateData rebuild them from
        /// the absolute timestamps.
        /// </summary>
        private TimeSpan _receiveNewLifeTimeLeft;
        private TimeSpan _unlimLivesTimeLeft;

        /// <summary>
        /// Reset sets this flag and Init consumes it, refilling lives to the maximum.
        /// </summary>
        private bool _isNeedToReset;

        public event Action OnChange
        {
            add { _changeListener.Add(value); }
            remove { _changeListener.Remove(value); }
        }

        public void AddLives(int addCount)
        {
            // While unlimited lives are active, spending lives is ignored, but gains still apply.
            if (IsUnlimitedLives && addCount < 0)
            {
                return;
            }

            var prevLivesCount = LivesCount;

            // The count is clamped to 0..MaxLivesCount. With a maximum of 5, adding 3 to 4 gives
            // 5, and subtracting 3 from 1 gives 0.
            LivesCount = Mathf.Clamp(LivesCount + addCount, 0, MaxLivesCount);
            
            // When lives reach the cap, or were at the cap before this change, the regeneration
            // countdown restarts from a full period. This means spending the first life from full
            // starts a fresh timer.
            if (LivesCount >= MaxLivesCount || prevLivesCount >= MaxLivesCount)
            {
                _receiveNewLifeTimeLeft = LifeRegenerationTime;
                NewLifeReceiveTime = TimeHelper.UtcNow().Add(LifeRegenerationTime);
            }

            // A clamped no-op, such as adding to full lives, skips saving and notification, though
            // the timer restart above still happens.
            if (prevLivesCount.Equals(LivesCount))
            {
                return;
            }

            // The server receives the actual clamped delta, not addCount. For example, 4 + 3 with
            // a maximum of 5 reports +1.
            SaveProgress(LivesCount - prevLivesCount);
            _changeListener.SafeInvoke();
        }

        public void AddUnlimLives(int addCount)
        {
            // addCount is a number of seconds, not lives. It extends the remaining unlimited time,
            // and the end time is recomputed from now.
            _unlimLivesTimeLeft += TimeSpan.FromSeconds(addCount);
            UnlimLivesEndTime = TimeHelper.UtcNow() + _unlimLivesTimeLeft;
            
            if(_changeListener != null)
                _changeListener.Invoke();
        }

        public TimeSpan GetReceiveNewLifeTimeLeft()
        {
            return _receiveNewLifeTimeLeft;
        }

        public TimeSpan GetUnlimLivesTimeLeft()
        {
            return _unlimLivesTimeLeft;
        }

        /// <summary>
        /// Rebuilds state from server timestamps, where lastLifeRegenerationEndTime is when lives
        /// will be full again. Each whole or partial period remaining counts as one missing life.
        /// With a 30-minute period and 70 minutes left, diff goes 70→40→10→-20, giving max-3 lives,
        /// and the next life arrives in 30-20=10 minutes.
        /// </summary>
        public void UpdateData(DateTime lastLifeRegenerationEndTime, DateTime unlimLivesEndTime)
        {
            var receiveNewLifeTime = lastLifeRegenerationEndTime;

            // If regeneration has already finished, Reset flags a full refill for Init.
            if (receiveNewLifeTime <= TimeHelper.UtcNow())
            {
                Reset();
            }
            else
            {
                var additionCount = 0;
                var diff = lastLifeRegenerationEndTime.Subtract(TimeHelper.UtcNow());
                while (diff > TimeSpan.Zero)
                {
                    diff = diff.Subtract(LifeRegenerationTime);
                    additionCount++;
                }
                // The count is floored at zero when the remaining time spans more periods than the
                // maximum.
                LivesCount = Mathf.Max(0, MaxLivesCount - additionCount);

                if (IsFullLives)
                {
                    Reset();
                }
                else
                {
                    NewLifeReceiveTime = TimeHelper.UtcNow().Add(LifeRegenerationTime).Add(diff);
                    _receiveNewLifeTimeLeft = LifeRegenerationTime.Add(diff);
                }
            }

            var unlimLivesMaxTime = unlimLivesEndTime.Subtract(TimeHelper.UtcNow());

            // The unlimited window is clamped to the configured maximum number of days from now.
            // End times in the past are kept as they are, and IsUnlimitedLives treats them as
            // inactive.
            UnlimLivesEndTime = unlimLivesMaxTime > UnlimLivesBoostMaxSeconds
                ? TimeHelper.UtcNow().Add(UnlimLivesBoostMaxSeconds)
                : unlimLivesEndTime;
            _unlimLivesTimeLeft = UnlimLivesEndTime.Subtract(TimeHelper.UtcNow());
        }

        public bool IsLoseWarningAvailable
        {
            // The lose warning applies only when a life can actually be lost: not under unlimited
            // lives, and not during crown rush, hill climb or top scores.
            get { return !IsUnlimitedLives && !_crownRushManager.IsActive && !_hillClimbManager.IsHillClimbGame && !_topScoresManager.IsActive; }
        }

        public string LoseWarningResourceId
        {
            get { return string.Empty; }
        }
        
        public object LoseWarningData
        {
            get { return "LevelExitPopUpTip"; }
        }
        
        public LocalesCategory LocalesCategory
        {
            get { return LocalesCategory.Default; }
        }
        
        public bool IsPreventProgressLose
        {
            get { return false; }
        }
        
        #region IInitializeManager

        /// <summary>
        /// Applies a pending Reset by refilling lives and starting a fresh regeneration period,
        /// then subscribes to the per-second tick and resume events. Each call adds these
        /// subscriptions again.
        /// </summary>
        public void Init()
        {
            if (_isNeedToReset)
            {
                LivesCount = MaxLivesCount;
                NewLifeReceiveTime = TimeHelper.UtcNow().Add(LifeRegenerationTime);
                _isNeedToReset = false;
            }

            _timer.ONE_SECOND_TICK += OnTick;
            _applicationBehaviour.RESUME += OnApplicationResume;
        }

        #endregion

        /// <summary>
        /// Drives the per-second update. While the unlimited window is active it counts down;
        /// otherwise it is cleared. Then, if lives are not full, regeneration advances. Listeners
        /// fire here only on the tick the unlimited window runs out; a regenerated life notifies
        /// through SaveProgress.
        /// </summary>
        private void OnTick()
        {
            var isUpdated = false;

            if (IsUnlimitedLives)
            {
                isUpdated = ProcessEndlessLives(isUpdated);
            }
            else
            {
                ResetUnlimLives();
            }

            if (!IsFullLives)
            {
                isUpdated = ProcessLifeRestoring(isUpdated);
            }

            if (isUpdated)
            {
                _changeListener.SafeInvoke();
            }
        }

        private bool ProcessLifeRestoring(bool isUpdated)
        {
            // A new life is granted once the countdown drops below zero, which is one tick after
            // it reaches zero. For example, starting from 2s, the countdown goes 1, 0, -1, and the
            // life is granted on the third tick.
            _receiveNewLifeTimeLeft = _receiveNewLifeTimeLeft.Subtract(Second);

            if (_receiveNewLifeTimeLeft < TimeSpan.Zero)
            {
                var prevLifeCount = LivesCount;
                // The pre-increment adds one life, capped at the maximum, and the difference from
                // prevLifeCount is what gets saved.
                LivesCount = Mathf.Min(++LivesCount, MaxLivesCount);
                _receiveNewLifeTimeLeft = LifeRegenerationTime;
                NewLifeReceiveTime = TimeHelper.UtcNow().Add(LifeRegenerationTime);

                SaveProgress(LivesCount - prevLifeCount);
                isUpdated = true;
            }

            return isUpdated;
        }

        private bool ProcessEndlessLives(bool isUpdated)
        {
            _unlimLivesTimeLeft = _unlimLivesTimeLeft.Subtract(Second);
            // A change is reported only on the tick the window crosses its end time, judged by the
            // wall clock rather than by the countdown.
            if (!IsUnlimitedLives)
            {
                isUpdated = true;
            }
            return isUpdated;
        }

        private void ResetUnlimLives()
        {
            // This runs every tick while no unlimited window is active, holding the end time at
            // MinValue and the countdown at zero.
            UnlimLivesEndTime = DateTime.MinValue;
            _unlimLivesTimeLeft = TimeSpan.Zero;
        }

        private void SaveProgress(int changedValueAmount)
        {
            // Zero deltas are neither sent to the server nor announced.
            if (changedValueAmount.Equals(0))
            {
                return;
            }

            _manageableTaskScheduler.QueueTask(
                new LivesChangedRequestTask(_injector, changedValueAmount));

            if (_changeListener != null)
            {
                _changeListener.Invoke();
            }
        }

        private void OnApplicationResume()
        {
            IncrementLives();
        }

        /// <summary>
        /// Catches up regeneration from wall-clock time. If the scheduled time has passed, one life
        /// is granted plus one per further whole period; with a 30-minute period and 70 minutes
        /// overdue, diff goes 70→40→10, giving 3 lives and 20 minutes until the next. If the time
        /// lies more than one period ahead, each excess period removes a life and pulls the time
        /// back; 70 minutes ahead gives -2 and leaves 10 minutes.
        /// </summary>
        private void IncrementLives()
        {
            if (IsUnlimitedLives)
            {
                _unlimLivesTimeLeft = UnlimLivesEndTime.Subtract(TimeHelper.UtcNow());
            }
            
            var additionCount = 0;
            if (TimeHelper.UtcNow() > NewLifeReceiveTime)
            {
                var diff = TimeHelper.UtcNow().Subtract(NewLifeReceiveTime);
                additionCount = 1;
                while (diff > LifeRegenerationTime)
                {
                    diff = diff.Subtract(LifeRegenerationTime);
                    additionCount++;
                }
                _receiveNewLifeTimeLeft = LifeRegenerationTime.Subtract(diff);
                NewLifeReceiveTime = TimeHelper.UtcNow().Add(_receiveNewLifeTimeLeft);
            }
            else
            {
                var diff = NewLifeReceiveTime.Subtract(TimeHelper.UtcNow());
                while (diff > LifeRegenerationTime)
                {
                    diff = diff.Subtract(LifeRegenerationTime);
                    NewLifeReceiveTime = NewLifeReceiveTime.Subtract(LifeRegenerationTime);
                    additionCount--;
                }
                _receiveNewLifeTimeLeft = diff;
            }

            // AddLives clamps the result, and it drops a negative count while unlimited lives are
            // active.
            AddLives(additionCount);
            _changeListener.SafeInvoke();
        }

        /// <summary>
        /// When needTakeLife is set, the spent life is recorded by pushing the next-life time one
        /// period further out, measured from now if lives were full. IncrementLives then turns the
        /// excess period into -1. For example, at full lives with a 30-minute period, the time
        /// becomes now+60, IncrementLives sees 60&gt;30, removes a life and leaves 30 minutes.
        /// </summary>
        public void RecalculateLife(bool needTakeLife = false)
        {
            if (needTakeLife)
            {
                if (IsFullLives)
                    NewLifeReceiveTime = TimeHelper.UtcNow().Add(LifeRegenerationTime);
                NewLifeReceiveTime = NewLifeReceiveTime.Add(LifeRegenerationTime);
            }
            IncrementLives();
        }

        public object GetSaveDTO()
        {
            return new LifeSaveDTO
            {
                LivesCount = LivesCount,
                NewLifeReceiveTime = NewLifeReceiveTime,
                UnlimLivesEndTime = UnlimLivesEndTime
            };
        }

        /// <summary>
        /// Restores the count and timestamps and rebuilds the unlimited countdown from its end
        /// time. The regeneration countdown is not recomputed here; that happens on resume or in
        /// RecalculateLife. A save that is null or of another type triggers Reset.
        /// </summary>
        public void ApplySaveDTO(object save)
        {
            var data = save as LifeSaveDTO;
            if (data != null)
            {
                LivesCount = data.LivesCount;
                NewLifeReceiveTime = data.NewLifeReceiveTime;
                UnlimLivesEndTime = data.UnlimLivesEndTime;

                if (UnlimLivesEndTime > TimeHelper.UtcNow())
                {
                    _unlimLivesTimeLeft = UnlimLivesEndTime - TimeHelper.UtcNow();
                }
                else
                {
                    _unlimLivesTimeLeft = TimeSpan.Zero;
                }
            }
            else
            {
                Reset();
            }
        }

        /// <summary>
        /// LivesCount is not touched here. Reset ends any unlimited window now, zeroes both
        /// countdowns, and leaves the refill to the next Init through _isNeedToReset.
        /// </summary>
        public void Reset()
        {
            _isNeedToReset = true;
            UnlimLivesEndTime = TimeHelper.UtcNow();
            _receiveNewLifeTimeLeft = TimeSpan.Zero;
            _unlimLivesTimeLeft = TimeSpan.Zero;
        }
    }
}
