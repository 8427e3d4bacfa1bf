/*
 * Builds a full progress snapshot from live game managers when it is constructed. The constructor
 * resolves fifteen managers from the injector and then calls FillDTO, which runs one Fill method
 * per section. Each Fill method reads one or two managers and assigns a property inherited from
 * ProgressRequestBase. Because the fill happens inside the constructor, the object reflects
 * manager state at the moment it is created; later changes to the managers are not picked up.
 */
using System.Collections.Generic;
using TinyMsgPack;
using Newtonsoft.Json;
using DorbeRo.Enums;
using DorbeRo.Managers;
using Injection;
using System;
using DorbeRo.Traveling.TreasureChest;
using Traveling.Managers.Map;
using Traveling.HillClimb;
using DorbeRo.Utils;

namespace DorbeRo.DTO
{
    public class SendAllProgressRequestDTO : ProgressRequestBase
    {
        /// <summary>
        /// Fields are set once in the constructor and read only by the Fill methods below.
        /// </summary>
        private readonly IBankManager _bankManager;
        private readonly ILivesManager _livesManager;
        private readonly IIdentityManager _identityManager;
        private readonly ILocalDataManager _localDataManager;
        private readonly IStarChestManager _starChestManager;
        private readonly ICrownRushManager _crownRushManager;
        private readonly IHillClimbManager _hillClimbManager;
        private readonly IHillClimbLivesManager _hillClimbLivesManager;
        private readonly IInventoryManager _inventoryManager;
        private readonly ITreasureChestManager _treasureChestManager;
        private readonly IMapProgressManager _mapProgressManager;
        private readonly IPostcardManager _postcardManager;
        private readonly IPromoPackManager _promoPackManager;
        private readonly IPlayerManager _playerManager;
        private readonly IWheelOfFortuneManager _wheelOfFortuneManager;

        /// <summary>
        /// Every manager must be resolved before FillDTO runs, because each Fill method
        /// dereferences its manager immediately.
        /// </summary>
        public SendAllProgressRequestDTO(string playerId, long deviceId, IInjector injector, InventoryDTO inventory) : base(playerId, deviceId, inventory)
        {
            _bankManager = injector.Get<IBankManager>();
            _livesManager = injector.Get<ILivesManager>();
            _identityManager = injector.Get<IIdentityManager>();
            _localDataManager = injector.Get<ILocalDataManager>();
            _starChestManager = injector.Get<IStarChestManager>();
            _crownRushManager = injector.Get<ICrownRushManager>();
            _hillClimbManager = injector.Get<IHillClimbManager>();
            _hillClimbLivesManager = injector.Get<IHillClimbLivesManager>();
            _inventoryManager = injector.Get<IInventoryManager>();
            _treasureChestManager = injector.Get<ITreasureChestManager>();
            _mapProgressManager = injector.Get<IMapProgressManager>();
            _postcardManager = injector.Get<IPostcardManager>();
            _promoPackManager = injector.Get<IPromoPackManager>();
            _playerManager = injector.Get<IPlayerManager>();
            _wheelOfFortuneManager = injector.Get<IWheelOfFortuneManager>();

            FillDTO();
        }

        /// <summary>
        /// Each step overwrites one base property, so the result does not depend on what the
        /// constructor arguments put there.
        /// </summary>
        private void FillDTO()
        {
            FillInventoryDTO();
            FillGeneralGroupDTO();
            FillTimeGroupDTO();
            FillOpenPicturesDTO();
            FillCompletedLevelsDTO();
            FillWheelOfFortune();
            FillCrownRushDTO();
            FillTreasureChestDTO();
            FillHillClimbProgressDTO();
            FillChosenAccountDTO();
            FillPostCardStorageDTO();
            FillPromoPackStorageDTO();
            FillPlayerManager();
            FillWheelOfFortune();
        }

        /// <summary>
        /// The inventory passed to the constructor is replaced here: boosters get one BoosterDTO
        /// per dictionary value, coins come from the inventory manager, and stars come from the
        /// star chest manager instead.
        /// </summary>
        private void FillInventoryDTO()
        {
            var boosters = new List<BoosterDTO>();

            foreach (var inventoryItem in _inventoryManager.Inventory)
            {
                boosters.Add(new BoosterDTO(inventoryItem.Value));
            }

            Inventory = new InventoryDTO
            {
                Coins = _inventoryManager.Coins,
                Stars = _starChestManager.TotalStars,
                Boosters = boosters
            };
        }

        private void FillGeneralGroupDTO()
        {
            ServerGeneralGroup = new GeneralGroupDTO
            {
                OpenStarChests = _starChestManager.StarChestsOpen,
                PurchaseSequenceNumber = _bankManager.PurchaseSequenceNumber
            };
        }

        /// <summary>
        /// Reports seconds until all lives have regenerated and seconds left on unlimited lives,
        /// both relative to the current UTC time rather than absolute timestamps.
        /// </summary>
        private void FillTimeGroupDTO()
        {
            var dateTimeNow = DateTime.UtcNow;

            // Counts the lives that still regenerate after the one in progress, e.g. maxLives 5
            // and LivesCount 2 give 2; full lives give -1.
            var replayLivesNumber = _localDataManager.Config.maxLives - _livesManager.LivesCount - 1;

            var dto = new TimeGroupDTO();

            // With full lives nothing is regenerating, so the end time is reported as 0.
            if (replayLivesNumber < 0)
            {
                dto.LastLifeRegenerationEndTime = 0;
            }
            else
            {
                // Starts from the time left on the life in progress; if LivesCount is maxLives
                // minus 1, the loop below adds nothing.
                var lastLifeEndRegenerationTimeSpan = _livesManager.NewLifeReceiveTime.Subtract(dateTimeNow);

                // Example: 100 s to the next life, 2 more lives and 1800 s each give 100 + 3600 =
                // 3700 s.
                for (int i = 0; i < replayLivesNumber; i++)
                {
                    lastLifeEndRegenerationTimeSpan = lastLifeEndRegenerationTimeSpan.Add(_localDataManager.Config.singleLifeTimeRegeneration);
                }

                // The int cast drops fractional seconds.
                dto.LastLifeRegenerationEndTime = (int)lastLifeEndRegenerationTimeSpan.TotalSeconds;
            }

            dto.UnlimLivesEndTime = (int)_livesManager.GetUnlimLivesTimeLeft().TotalSeconds;


            ServerTimeGroup = dto;
        }

        private void FillOpenPicturesDTO()
        {
            // Open pictures are always sent as an empty list.
            OpenPictures = new List<OpenPictureDTO>();
        }

        private void FillCompletedLevelsDTO()
        {
            CompletedLevels = _mapProgressManager.GenerateServerSaveDTO();
        }

        private void FillWheelOfFortune()
        {
            // Slot machine and daily bonus sections are sent as freshly constructed objects.
            SlotMachine = new SlotMachineDTO();
            DailyData = new DailyBonusDTO();
            var data = ServerSavableHelper.GetSaveDTO(_wheelOfFortuneManager);
        }

        private void FillCrownRushDTO()
        {
            // The "as" cast leaves CrownRushData null rather than throwing if the save object is
            // not a CrownRushDTO.
            CrownRushData = ServerSavableHelper.GetSaveDTO(_crownRushManager) as CrownRushDTO;
        }

        private void FillTreasureChestDTO()
        {
            // The "as" cast leaves TreasureChestData null if the save object is of another type.
            TreasureChestData = ServerSavableHelper.GetSaveDTO(_treasureChestManager) as TreasureChestDTO;
        }

        private void FillHillClimbProgressDTO()
        {
            // The hard cast below throws InvalidCastException if this is not a
            // HillClimbProgressDTO; the list always holds exactly one entry.
            var data = _hillClimbManager.GetServerSaveDTO();

            HcProgress = new List<HillClimbProgressDTO>();
            HcProgress.Add((HillClimbProgressDTO)data);
        }

        private void FillChosenAccountDTO()
        {
            // The chosen account id is the identity manager's player id, which may differ from the
            // playerId constructor argument.
            ChosenAccount = new ChosenAccountDTO()
            {
                Id = _identityManager.PlayerId
            };
        }

        private void FillPostCardStorageDTO()
        {
            var postCardStorageDTO = _postcardManager.GenerateServerSaveDTO();

            // Postcard state is stored in the form returned by the local data manager's Serialize,
            // not as a nested DTO.
            PostCardStorage = _localDataManager.Serialize(postCardStorageDTO);
        }

        private void FillPromoPackStorageDTO()
        {
            var promoPackDTO = _promoPackManager.GetSaveDTO() as PromoPackDTO;
            // When the save object is null or of another type, PromoPackData is not assigned here.
            if (promoPackDTO != null)
            {
                PromoPackData = new List<PromoPackDTO>();
                PromoPackData.Add(promoPackDTO);
            }
        }

        private void FillPlayerManager()
        {
            var data = ServerSavableHelper.GetSaveDTO(_playerManager);
        }
    }
}
