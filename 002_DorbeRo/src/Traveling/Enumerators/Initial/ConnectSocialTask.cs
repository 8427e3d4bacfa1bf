/*
 * Sends the player's social network ids to the server to attach them to the current account, and
 * finishes once the reply has been handled. Execute builds the request from the player id, the
 * device id and the social map with its values turned into strings. The request manager then calls
 * back with either a response or an error. Attached grants the one-time connect reward and
 * schedules follow-up requests. Conflict or Error hands the other account's data to the conflict
 * manager and waits for it. Every branch sets IsCompleted.
 */
using Injection;
using System;
using System.Collections.Generic;
using System.Linq;
using Tasks;
using DorbeRo.Constants;
using DorbeRo.DTO;
using DorbeRo.Enums;
using DorbeRo.Enums.Network;
using DorbeRo.Managers;
using DorbeRo.Traveling.RequestTasks;
using DorbeRo.Traveling.Services;
using DorbeRo.VO;

namespace Traveling.Enumerators.Initial
{
	using RewardItem = global::DorbeRo.VO.RewardItem;
	public class ConnectSocialTask : AsyncTaskBase
	{
		#region private fields  -----------------------------------------------

		private readonly IInjector _injector;

		private readonly ILocalDataManager _localDataManager;
		private readonly IInventoryManager _inventoryManager;
		private readonly IIdentityManager _identityManager;
		private readonly IRequestManager _requestManager;
		private readonly IConfirmationWindowService _confirmationWindowService;
		private readonly IConflictManager _conflictManager;
		private readonly ISocialManager _socialManager;
		private readonly IAnalyticManager _analyticManager;

		#endregion -------------------------------------------------------------

		#region constructor ---------------------------------------------------

		public ConnectSocialTask(IInjector injector)
		{
			_injector = injector;
			_localDataManager = injector.Get<ILocalDataManager>();
			_inventoryManager = injector.Get<IInventoryManager>();
			_identityManager = injector.Get<IIdentityManager>();
			_requestManager = injector.Get<IRequestManager>();
			_conflictManager = injector.Get<IConflictManager>();
			_socialManager = injector.Get<ISocialManager>();
			_analyticManager = injector.Get<IAnalyticManager>();
			_confirmationWindowService = injector.Get<IConfirmationWindowService>();

			_nextThreadExecute = TaskThreadExecute.Main;
		}

		#endregion -------------------------------------------------------------

		#region override methods ----------------------------------------------

		protected override void Execute()
		{
			base.Execute();
			var requestData = new ConnectSocialRequest(_identityManager.PlayerId, _identityManager.DeviceId, _socialManager.Social.ToDictionary(social => social.Key, social => social.Value.ToString()));
			_requestManager.HandleRequest<ConnectSocialRequest, ConnectSocialResponse>(ServerConstants.CONNECT_SOCIAL, "POST", requestData, OnSuccessCallback, OnErrorCallback);
		}

		#endregion ------------------------------------------------------------

		#region private methods -----------------------------------------------

		private void OnSuccessCallback(ResponseDTOBase data)
		{
			var status = (RequestStatus)data.Status;
			switch (status)
			{
				case RequestStatus.Attached:
					TryAddSocialConnectReward();
					// Report Server
					var requestTaskBuilder = new TaskSequenceBuilder();
					// With no Begin calls, the builder's root becomes a TaskQueue, so these two
					// requests run in order. This task completes right away without waiting for
					// them.
					requestTaskBuilder.Add(new ProgressSendAllRequestTask(_injector));
					requestTaskBuilder.Add(new Tasks.ServerRequests.ReportServerDictionaryRequestTask(_injector));

                    _scheduler.RunTask(requestTaskBuilder.Build());

                    IsCompleted = true;
					break;
				case RequestStatus.Error:
				// Error is handled exactly like Conflict: the response is cast to
				// ConnectSocialResponse and its OtherId, DeviceId and CurrentLevel are passed on.
				case RequestStatus.Conflict:
					var conflictData = (ConnectSocialResponse)data;
					_conflictManager.SetConflictingUserData(conflictData.OtherId, conflictData.DeviceId, conflictData.CurrentLevel);
					// Both events route to OnSolveComplete, so the reward is granted and the task
					// finishes whether the conflict resolves or fails.
					_conflictManager.OnConflictSolved += OnSolveComplete;
					_conflictManager.OnSolveFailed += OnSolveComplete;
					_conflictManager.Solve(true);
					break;
				default:
					IsCompleted = true;
					// IsCompleted is set before the throw, so the task still ends even though the
					// exception leaves the callback.
					throw new NotSupportedException($"This request status in not support: {status}");
			}
		}

		/// <summary>
		/// Removes both handlers, so a later solve raised elsewhere does not reach this finished
		/// task.
		/// </summary>
		private void OnSolveComplete()
		{
			TryAddSocialConnectReward();
			_conflictManager.OnConflictSolved -= OnSolveComplete;
			_conflictManager.OnSolveFailed -= OnSolveComplete;
			IsCompleted = true;
		}

		/// <summary>
		/// The SocialConnect item marks that the reward was paid, and it is added only after the
		/// coins. For example, with coinLogInFB at 100, the first call adds 100 coins and one
		/// analytics entry, and every later call returns at once.
		/// </summary>
		private void TryAddSocialConnectReward()
		{
			if (_inventoryManager.Inventory.ContainsKey(GeneralItemId.SocialConnect))
			{
				return;
			}
			_inventoryManager.AddCoins(_localDataManager.Config.coinLogInFB);
			_analyticManager.RewardCollect(new List<RewardItem> { new RewardItem { Id = GeneralItemId.Coin, Quantity = _localDataManager.Config.coinLogInFB } }, Locations.FacebookConnect);
			_inventoryManager.Add(GeneralItemId.SocialConnect, 1);
		}

		private void OnErrorCallback()
		{
			// A transport failure opens the no-connection window and still completes the task, so
			// the surrounding sequence continues.
			_confirmationWindowService.OpenNoInternetConnectionWindow(null);
			IsCompleted = true;
		}

		#endregion ------------------------------------------------------------
	}
}
