/*
 * Reports a real-money purchase as a POST to the real-purchase endpoint, marked as a progress
 * request. Alongside the player and device ids it sends the inventory and time group that
 * RequestParameterHelper derives from the purchased rewards, and the helper's Promo value.
 */
using System.Collections.Generic;
using DorbeRo.Constants;
using DorbeRo.DTO;
using DorbeRo.Managers;
using Traveling.Tasks.ServerRequests;
using DorbeRo.VO;
using UnityEngine;

namespace Traveling.Tasks.ServerRequests.Progress
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    public class RealPurchaseRequestTask : AbstractServerRequestTask<RealPurchaseRequest, RealPurchaseResponce>
    {
        private readonly IIdentityManager _identityManager;
        private readonly RequestParameterHelper _requestParameterHelper;

        private readonly List<RewardItem> _rewards;

        /// <summary>
        /// The reward list is kept by reference and read only when Content is built, so changes to
        /// it before then show up in the request.
        /// </summary>
        public RealPurchaseRequestTask(Injection.IInjector injector, List<RewardItem> rewards) : base(injector)
        {
            _identityManager = injector.Get<IIdentityManager>();
            _requestParameterHelper = injector.Get<RequestParameterHelper>();
            
            _rewards = rewards;
        }

        /// <summary>
        /// Inventory and time group both come from the same reward list, while Promo is read from
        /// the helper itself.
        /// </summary>
        protected override RequestContent Content => new RequestContent
        {
            URI = ServerConstants.REAL_PURCHASE,
            requestType = RequestTypes.POST,
            requestDTO = new RealPurchaseRequest(_identityManager.PlayerId, _identityManager.DeviceId,
                _requestParameterHelper.GetInventory(_rewards),
                _requestParameterHelper.GetTimeGroup(_rewards),
                _requestParameterHelper.Promo),
            isProgressRequest = true
        };
    }
}
