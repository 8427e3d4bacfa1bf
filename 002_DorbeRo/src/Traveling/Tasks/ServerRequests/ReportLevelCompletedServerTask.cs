/*
 * Reports a finished level as a POST to the complete-level endpoint, marked as a progress request.
 * It carries an inventory snapshot and a one-item list describing the last level result. Coins
 * come from the inventory manager, and stars are the star chest total plus the stars just earned.
 * The episode id sent is the episode's OpenOrder from map metadata, found by locating the
 * map-progress episode that contains the level.
 */
using System.Collections.Generic;
using System.Linq;
using Traveling.Managers.Map;
using DorbeRo.Constants;
using DorbeRo.DTO;
using DorbeRo.Managers;
using Traveling.Tasks.ServerRequests;
using DorbeRo.Utils;
using UnityEngine;

namespace Traveling.Tasks.ServerRequests
{
    public class ReportLevelCompletedServerTask : AbstractServerRequestTask<CompleteLevelRequestDTO, CompleteLevelResponseDTO>
    {
        private readonly IIdentityManager _identityManager;
        private readonly IInventoryManager _inventoryManager;
        private readonly IStarChestManager _starChestManager;
        private readonly ILastLevelResultManager _lastLevelResultManager;
        private readonly IMatch2Bridge _match2Bridge;
        private readonly IMapMetaManager _mapMetaManager;
        private readonly IMapProgressManager _mapProgressManager;
         
        public ReportLevelCompletedServerTask(Injection.IInjector injector) : base(injector)
        {
            _identityManager = injector.Get<IIdentityManager>();
            _inventoryManager = injector.Get<IInventoryManager>();
            _starChestManager = injector.Get<IStarChestManager>();
            _lastLevelResultManager = injector.Get<ILastLevelResultManager>();
            _mapMetaManager = injector.Get<IMapMetaManager>();
            _mapProgressManager = injector.Get<IMapProgressManager>();
        }

        protected override RequestContent Content => new RequestContent
        {
            URI = ServerConstants.COMPLETE_LEVEL,
            requestType = RequestTypes.POST,
            requestDTO = new CompleteLevelRequestDTO(_identityManager.PlayerId, _identityManager.DeviceId, Inventory, CompletedLevels),
            isProgressRequest = true
        };

        /// <summary>
        /// Stars add the last result to the chest total, e.g. 40 + 3 = 43; paint points are sent as
        /// 0 and boosters as an empty list.
        /// </summary>
        private InventoryDTO Inventory => new InventoryDTO
        {
            Coins = _inventoryManager.Coins,
            Stars = _starChestManager.TotalStars + _lastLevelResultManager.Stars,
            PaintPoints = 0,
            Boosters = new List<BoosterDTO>()
        };

        /// <summary>
        /// Requires some episode in Episodes to have a point with the last level's index. Find
        /// takes the first such episode, and its Id is looked up in map metadata to read OpenOrder.
        /// </summary>
        private int EpisodeServerIndex
        {
            get
            {
                var levelIndex = _lastLevelResultManager.Level;
                var episode = _mapProgressManager.Episodes.Find(e => e.Points.Any(p => p.LevelIndex == levelIndex));
                var episodeMeta = _mapMetaManager.GetEpisodeById(episode.Id);
                
                var serverIndex = episodeMeta.OpenOrder;

                return serverIndex;
            }
        }

        /// <summary>
        /// Always exactly one entry, filled from the last level result manager, with every getter
        /// evaluated only when Content is read.
        /// </summary>
        private List<CompletedLevelDTO> CompletedLevels => new List<CompletedLevelDTO>
        {
            new CompletedLevelDTO
            {
                LevelNumber = _lastLevelResultManager.Level,
                BestScore = _lastLevelResultManager.Score,
                StarsCount = _lastLevelResultManager.Stars,
                EpisodeID = EpisodeServerIndex,
                Attempts = _lastLevelResultManager.Attempts,
                FirstCompletionAttempts = _lastLevelResultManager.FirstCompletionAttempts
            },
        };
    }
}
