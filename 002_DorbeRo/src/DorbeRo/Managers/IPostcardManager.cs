/*
 * Postcard collections contract that keeps meta definitions apart from player progress, looks
 * postcards up by postcard or info point id, tracks postcard state, dispatches collection rewards,
 * and saves locally and to the server.
 */
using System;
using System.Collections.Generic;
using Traveling.Managers.Map;

namespace DorbeRo.Managers
{
    public interface IPostcardManager : IEarlyInitializeManager, IHUDIconPresentedManager, IInitializeManager, ISavableManager
    {
        event Action OnAllMetaLoadedEvent;
        event Action<PostcardProgress> OnPostcardStateChangedEvent;
        event Action<PostcardCollectionProgress> OnCollectionRewardsDispatchedEvent;
        List<PostcardCollectionMeta> CollectionsMeta { get; }
        List<PostcardCollectionProgress> CollectionsProgress { get; }

        int CollectionsMetaCount { get; }
        int CollectionsProgressCount { get; }
        int DiscoveredPostcardsCount { get; set; }
        bool IsReadyToClaimChestsAvailable { get; }


        /// <summary>
        /// State is reported and read by info point id, not by postcard id.
        /// </summary>
        void ReportPostcardProgressState(string infoPointId, PostcardStates state);
        PostcardStates GetPostcardState(string infoPointId);
        void ReportDispatchCollectionReward(string collectionId);
        PostcardCollectionMeta FindCollectionMeta(string id);
        PostcardCollectionProgress FindCollectionProgress(string id);
        PostcardMeta FindPostcardMetaByPostcardId(string postcardId);
        PostcardMeta FindPostcardMetaByInfoPointId(string infoPointId);
        PostcardProgress FindPostcardProgress(string postcardId);
        /// <summary>
        /// Converts a PostcardChestProgressDTO into current progress and applies it.
        /// </summary>
        void ConvertAndApplyLegacyProgress(DTO.PostcardChestProgressDTO postcardChest);
        void PresentAchievedPostcards(Action doneCallback);
        void RaiseOnChanged();
        /// <summary>
        /// Server saves use the typed PostcardStorageDTO in both directions, apart from the
        /// object-typed ISavableManager save.
        /// </summary>
        DTO.PostcardStorageDTO GenerateServerSaveDTO();
        void ApplyServerSaveDTO(DorbeRo.DTO.PostcardStorageDTO dto);
    }
}
