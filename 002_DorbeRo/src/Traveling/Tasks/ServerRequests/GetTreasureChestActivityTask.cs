/*
 * Loads treasure-chest state from the server as a POST with the current player and device ids to
 * the get-treasure-chest endpoint, with repeatOnFail set. On success the response's
 * TreasureChestData is applied to the treasure chest manager through ServerSavableHelper.
 */
using DorbeRo.Constants;
using DorbeRo.DTO;
using DorbeRo.Managers;
using DorbeRo.Traveling.TreasureChest;
using DorbeRo.Utils;

namespace Traveling.Tasks.ServerRequests
{
    public class GetTreasureChestActivityTask 
        : AbstractServerRequestTask<GetTreasureChestRequest, GetTreasureChestResponse>
    {
        private readonly IIdentityManager _identityManager;
        private readonly ITreasureChestManager _treasureChestManager;

        public GetTreasureChestActivityTask(Injection.IInjector injector) : base(injector)
        {
            _identityManager = injector.Get<IIdentityManager>();
            _treasureChestManager = injector.Get<ITreasureChestManager>();
        }

        /// <summary>
        /// Built anew on each read, so the ids are taken from the identity manager at that time.
        /// </summary>
        protected override RequestContent Content => new RequestContent
        {
            URI = ServerConstants.GET_TREASURE_CHEST,
            requestType = RequestTypes.POST,
            requestDTO = new GetTreasureChestRequest(_identityManager.PlayerId, _identityManager.DeviceId),
            repeatOnFail = true
        };

        protected override void OnSuccessCallback(GetTreasureChestResponse response)
        {
            // The base handler runs before the data is applied.
            base.OnSuccessCallback(response);
            
            ServerSavableHelper.ApplySaveDTO(_treasureChestManager, response.TreasureChestData);
        }
    }
}
