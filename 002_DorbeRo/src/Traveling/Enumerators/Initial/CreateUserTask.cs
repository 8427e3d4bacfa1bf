/*
 * Makes sure the player has a server identity before startup continues. If a non-empty player id
 * and a positive device id are already stored, the task completes at once. Otherwise it runs a
 * CreateUserRequestTask and parses the JSON reply when that task completes. Conflict and
 * fresh-user replies both go to the conflict manager through Solve(false). The task completes only
 * when OnConflictSolved fires, and meanwhile the loading screen shows a localized sync tip. An
 * abort or a parsing failure completes the task without that wait.
 */
using System;
using Injection;
using Traveling.Tasks.ServerRequests;
using DorbeRo.Managers;
using Tasks;
using CustomDebugLogger;
using Newtonsoft.Json;
using DorbeRo.DTO;
using DorbeRo.Enums.Network;

namespace Traveling.Enumerators.Initial
{
	public class CreateUserTask : AsyncTaskBase
    {
        #region private fields  -----------------------------------------------

        private readonly IInjector _injector;
        private readonly IPlayerManager _playerManager;
        private readonly IIdentityManager _identityManager;
        private readonly IConflictManager _conflictManager;
        private readonly ITBLocalizationManager _tbLocalizationManager;
        private readonly LoadingManager _loadingManager;

        #endregion -------------------------------------------------------------

        #region constructor ---------------------------------------------------

        public CreateUserTask(IInjector injector) 
        {
            _injector = injector;
            _playerManager = _injector.Get<IPlayerManager>();
            _identityManager = _injector.Get<IIdentityManager>();
            _conflictManager = _injector.Get<IConflictManager>();
            _tbLocalizationManager = _injector.Get<ITBLocalizationManager>();
            _loadingManager = _injector.Get<LoadingManager>();
            _nextThreadExecute = TaskThreadExecute.Main;
        }

        #endregion -------------------------------------------------------------

        #region override methods ----------------------------------------------

        protected override void Execute()
        {
            base.Execute();

            // Both conditions must hold to skip the request. For example, a stored player id with
            // DeviceId 0 still sends a new create request.
            if (!string.IsNullOrEmpty(_identityManager.PlayerId) && _identityManager.DeviceId > 0)
            {
                IsCompleted = true;
                return;
            }

            // The hardware device id from DeviceUtilities and the stored numeric DeviceId are both
            // passed to the request.
            var task = new CreateUserRequestTask(_injector, DeviceUtilities.GetDeviceId(), _identityManager.DeviceId);
            task.Complete += OnSuccessCallback;
            task.Aborted += OnRequestAbortedCallback;
            _scheduler.RunTask(task);
        }

        #endregion ------------------------------------------------------------

        #region private methods -----------------------------------------------

        private void OnSuccessCallback(ITask task)
        {
            // Handlers are detached first, so neither fires again for this request task.
            task.Complete -= OnSuccessCallback;
            task.Aborted -= OnRequestAbortedCallback;
            var createTask = ((CreateUserRequestTask)task);
            try
            {
                _loadingManager.SetCustomTip(_tbLocalizationManager.Localize("ProgressSync", LocalesCategory.Default));
                // Subscribing before either Solve call means a solve that raises its event right
                // away still completes the task.
                _conflictManager.OnConflictSolved += OnConflictSolve;

                if (IsConflictResponse(createTask.ResponseData.Json))
                {
                    var conflictDTO = JsonConvert.DeserializeObject<ConflictResponseDTO>(createTask.ResponseData.Json);
                    _conflictManager.SetConflictingUserData(conflictDTO.OtherId, conflictDTO.DeviceId, conflictDTO.CurrentLevel);
                    _conflictManager.Solve(false);
                }
                else
                {
                    var response = JsonConvert.DeserializeObject<CreateUserResponseDTO>(createTask.ResponseData.Json);
                    // A new user is also passed as conflicting data, with level 0, so both
                    // branches end in the same Solve path and the same completion event.
                    _conflictManager.SetConflictingUserData(response.PlayerId, response.DeviceId, 0);
                    _conflictManager.Solve(false);
                }
            }
            catch (System.Exception exception)
            {
                // Reached by a deserialization failure or by the Error status thrown from
                // IsConflictResponse. The task completes and the exception is logged.
                IsCompleted = true;
                DebugLogger.Log(exception);
            }
        }

        /// <summary>
        /// Clears the sync tip and unsubscribes, so later solves raised elsewhere do not complete
        /// this task again.
        /// </summary>
        private void OnConflictSolve()
        {
            _loadingManager.SetCustomTip(string.Empty);
            _conflictManager.OnConflictSolved -= OnConflictSolve;
            IsCompleted = true;
        }

        /// <summary>
        /// Reads only Status through ResponseDTOBase. The caller then parses the same JSON again
        /// into the specific DTO this result selects.
        /// </summary>
        private static bool IsConflictResponse(string json)
        {
            var responseDTO = JsonConvert.DeserializeObject<ResponseDTOBase>(json);
            var status = (RequestStatus)responseDTO.Status;
            // An error status carries no user data, so it ends the task through the caller's catch.
            if (status == RequestStatus.Error)
                throw new InvalidOperationException("Create user request returned an error status.");
            // Exist counts as a conflict along with Conflict.
            return status == RequestStatus.Conflict || status == RequestStatus.Exist;
        }

        /// <summary>
        /// An aborted request ends the task with no user data written and no conflict solved.
        /// </summary>
        private void OnRequestAbortedCallback(ITask task)
        {
            task.Complete -= OnSuccessCallback;
            task.Aborted -= OnRequestAbortedCallback;
            IsCompleted = true;
        }

        #endregion ------------------------------------------------------------
    }
}
