/*
 * Reports the treasure chest manager's ReceivedChests as a POST to the treasure-chest level
 * endpoint, with the player and device ids, marked as a progress request.
 */
using DorbeRo.Constants;
using DorbeRo.DTO;
using DorbeRo.Managers;
using Traveling.Tasks.ServerRequests;
using DorbeRo.Traveling.TreasureChest;

namespace Traveling.Tasks.ServerRequests
{
    public class ReportTreasureChestLevelRequestTask : AbstractServerRequestTask<TreasureChestLevelRequest, TreasureChestLevelResponse>
    {
        private readonly IIdentityManager _identityManager;
        private readonly ITreasureChestManager _treasureChestManager;
        
        public ReportTreasureChestLevelRequestTask(Injection.IInjector injector) : base(injector)
        {
            _identityManager = injector.Get<IIdentityManager>();
            _treasureChestManager = injector.Get<ITreasureChestManager>();
        }
        
        /// <summary>
        /// ReceivedChests and the ids are read when Content is built, not when the task is
        /// constructed.
        /// </summary>
        protected override RequestContent Content => new RequestContent
        {
            URI = ServerConstants.TR_CHEST_LEVEL,
            requestType = RequestTypes.POST,
            requestDTO = new TreasureChestLevelRequest(_identityManager.PlayerId, _identityManager.DeviceId, _treasureChestManager.ReceivedChests),
            isProgressRequest = true
        };
    }
}
