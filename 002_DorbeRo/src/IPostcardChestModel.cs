/*
 * Describes the postcard model. It looks up postcards and achieved postcards per collection id,
 * and achieves a postcard by id or by InformationPoint. It exposes collections with a change event
 * and an update call, and tracks reward dispatch per collection. It also keeps new-postcard flags
 * and a count.
 */
using System;
using System.Collections.Generic;
using DorbeRo.Match2;

public interface IPostcardChestModel
{
    IEnumerable<Postcard> GetPostcards(string collectionId);
    IEnumerable<Postcard> GetAchievedPostcards(string collectionId);

    void AchievePostcard(string postcardId);
    void AchievePostcard(InformationPoint infoPoint);
    bool IsPostcardAchieved(string postcardId);

    event Action OnCollectionsChangedEvent;

    IEnumerable<PostcardCollectionData> Collections { get; }

    void UpdateCollections();

    IEnumerable<RewardItem> GetRewards();
    void DispatchReward(string collectionId);
    bool IsRewardDispatched(string collectionId);
    bool IsAnyCollectionRewardsAvailable();

    /// <summary>
    /// IsNewPostcardOpened and IsNewPostcardAchieved are read-only here; each changes only through
    /// its paired setter method.
    /// </summary>
    bool IsNewPostcardOpened { get; }
    void SetNewPostcardOpened(bool state);

    int NewPostcardsCount { get; }

    bool IsNewPostcardAchieved { get; }
    void SetNewPostcardAchieved(bool state);
}
