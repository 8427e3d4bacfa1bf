/*
 * Keeps a count of hill-climb lives, capped at a configured maximum, with one life restored per
 * configured period. A one-second timer counts down the time left while lives are missing and adds
 * a life when it runs out. On application resume the count is recomputed from the wall-clock
 * target time instead. Each real change to the count queues a save task and notifies OnChange
 * listeners. Reset only sets a flag that Init acts on, so ApplySaveDTO or Reset has to run before
 * Init for a reset to refill lives.
 */
using Injection;
using System;
using System.Collections.Generic;
using System.Linq;
using Tasks;
using UnityEngine;
using DorbeRo.Constants.ServerData;
using DorbeRo.Managers;
using DorbeRo.Utils;
using Managers;
using MVC.Applications;

namespace Traveling.HillClimb
{
	public class HillClimbLivesManager : IHillClimbLivesManager, IInitializeManager, ISavableManager
	{
		[Inject] private ITimer _timer;
		[Inject] private IInjector _injector;
		[Inject] private ITaskScheduler _taskScheduler;
		[Inject] private IApplication _applicationBehaviour;
		[Inject] private ILocalDataManager _localDataManager;

		private readonly TimeSpan Second = new TimeSpan(0, 0, 1);

		private readonly OneListener _changeListener = new OneListener();
		private readonly OneListener _timeChangeListener = new OneListener();

		public HillClimbLivesManager() { }

		public int LivesCount { get; set; }

		public DateTime NewLifeReceiveTime { get; set; }

		public TimeSpan ReceiveNewLifeTimeLeft { get; private set; }

		public bool IsNoLives => LivesCount <= 0;

		public event Action OnChange
		{
			add { _changeListener.Add(value); }
			remove { _changeListener.Remove(value); }
		}

		public event Action OnTimerChange
		{
			add { _timeChangeListener.Add(value); }
			remove { _timeChangeListener.Remove(value); }
		}

		public void AddLives(int addCount)
		{
			var oldValue = LivesCount;

			LivesCount = Mathf.Clamp(LivesCount + addCount, 0, MaxLivesCount);
			
			// The countdown restarts from a full period when lives end at the maximum or leave it.
			// For example, with a maximum of 5, going from 5 to 4 starts a fresh countdown for the
			// next life.
			if (LivesCount >= MaxLivesCount || oldValue >= MaxLivesCount)
			{
				NewLifeReceiveTime = TimeHelper.UtcNow().Add(LifeRegenerationTime);
				ReceiveNewLifeTimeLeft = LifeRegenerationTime;
			}

			// No change, such as adding lives when already full, means no save and no event.
			if (oldValue.Equals(LivesCount))
				return;

			SaveProgress(LivesCount - oldValue);

			_changeListener.SafeInvoke();
		}

		public bool IsFullLives()
		{
			// Uses an equality check, so only a count exactly at the maximum counts as full.
			return LivesCount.Equals(MaxLivesCount);
		}

		public void Init()
		{
			// Refills lives and starts a full countdown when Reset was called or the save was
			// unusable.
			if (IsNeedToReset)
			{
				LivesCount = MaxLivesCount;
				NewLifeReceiveTime = TimeHelper.UtcNow().Add(LifeRegenerationTime);
				ReceiveNewLifeTimeLeft = LifeRegenerationTime;
			}

			_timer.ONE_SECOND_TICK += OnTick;
			_applicationBehaviour.RESUME += OnApplicationResume;
		}

		private void OnTick()
		{
			// The countdown runs only while lives are missing, but the time-change event still
			// fires on every tick.
			if (!IsFullLives())
			{
				ReceiveNewLifeTimeLeft = ReceiveNewLifeTimeLeft.Subtract(Second);

				if (ReceiveNewLifeTimeLeft < TimeSpan.Zero)
				{
					var oldValue = LivesCount;
					// The pre-increment raises LivesCount itself, and Min then holds it at the
					// maximum.
					LivesCount = Mathf.Min(++LivesCount, MaxLivesCount);
					ReceiveNewLifeTimeLeft = LifeRegenerationTime;
					NewLifeReceiveTime = TimeHelper.UtcNow().Add(LifeRegenerationTime);

					SaveProgress(LivesCount - oldValue);

					_changeListener.Invoke();
				}
			}

			_timeChangeListener.SafeInvoke();
		}

		private void SaveProgress(int changedValueAmount)
		{
			// A zero change queues nothing. The task receives only the injector, not the amount.
			if (changedValueAmount.Equals(0))
				return;

			var saveTask = new HillClimbSetProgressTask(_injector);
			_taskScheduler.QueueTask(saveTask);
		}

		private void OnApplicationResume()
		{
			IncrementLives();
		}

		private void IncrementLives()
		{
			var lifesToIncrement = 0;

			// Past the target time, crossing it adds a life and each further full period adds one
			// more; with a 30-minute period, 70 minutes past gives 3 lives and 20 minutes left.
			if (TimeHelper.UtcNow() > NewLifeReceiveTime)
			{
				var difTime = TimeHelper.UtcNow().Subtract(NewLifeReceiveTime);
				lifesToIncrement++;

				while (difTime > LifeRegenerationTime)
				{
					difTime = difTime.Subtract(LifeRegenerationTime);
					lifesToIncrement++;
				}

				ReceiveNewLifeTimeLeft = LifeRegenerationTime.Subtract(difTime);

				NewLifeReceiveTime = TimeHelper.UtcNow().Add(ReceiveNewLifeTimeLeft);
			}
			else
			{
				// The target is still ahead here. Each full period beyond one between now and the
				// target removes a life and pulls the target one period earlier. For example, with
				// a 30-minute period and a target 70 minutes ahead, two lives are taken and 10
				// minutes remain.
				var difTime = NewLifeReceiveTime.Subtract(TimeHelper.UtcNow());
				while (difTime > LifeRegenerationTime)
				{
					difTime = difTime.Subtract(LifeRegenerationTime);
					NewLifeReceiveTime = NewLifeReceiveTime.Subtract(LifeRegenerationTime);
					lifesToIncrement--;
				}

				ReceiveNewLifeTimeLeft = difTime;
			}

			// A negative count from the branch above lowers lives, and AddLives keeps the result
			// at 0 or more.
			AddLives(lifesToIncrement);

			_changeListener.SafeInvoke();
		}

		#region config

		private int MaxLivesCount => _localDataManager.Config.maxLives;

		private TimeSpan LifeRegenerationTime => _localDataManager.Config.singleLifeTimeRegeneration;

		#endregion

		/// <summary>
		/// Taking a life pushes the target one period later, so IncrementLives then removes one
		/// life. Example with a 30-minute period, 3 of 5 lives and 10 minutes left: the target
		/// moves to 40 minutes ahead, one life is taken and 10 minutes remain. At full lives the
		/// target first restarts one period ahead, so it ends up two periods ahead and one life is
		/// taken.
		/// </summary>
		public void RecalculateLife(bool needTakeLife = false)
		{
			if (needTakeLife)
			{
				if (IsFullLives())
					NewLifeReceiveTime = TimeHelper.UtcNow().Add(LifeRegenerationTime);
				NewLifeReceiveTime = NewLifeReceiveTime.Add(LifeRegenerationTime);
			}
			IncrementLives();
		}

		public object GetSaveDTO()
		{
			var saveDTO = new HillClimbLivesSaveDTO
			{
				LivesCount = LivesCount,
				NewLifeReceiveTime = NewLifeReceiveTime
			};

			return saveDTO;
		}

		public void ApplySaveDTO(object save)
		{
			var data = save as HillClimbLivesSaveDTO;

			if (data != null)
			{
				LivesCount = data.LivesCount;
				NewLifeReceiveTime = data.NewLifeReceiveTime;
				// Derived from the saved target, so it is negative when the target has already
				// passed. The next tick then adds a life, or a resume recalculates it.
				ReceiveNewLifeTimeLeft = data.NewLifeReceiveTime.Subtract(TimeHelper.UtcNow());
			}
			else
			{
				// Reset only sets the flag; lives are refilled when Init runs.
				Reset();
			}
		}
		
		public void Reset()
		{
			IsNeedToReset = true;
		}
		
		private bool IsNeedToReset { get; set; }
	}
}
