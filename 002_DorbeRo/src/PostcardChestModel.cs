/*
 * Builds the postcard collections shown in the chest and tracks claiming their rewards, keeping
 * achievement flags and counters inside the player's saved progress. Collections are rebuilt from
 * the map's episode list and from raw episode metadata. They are then grouped and ordered, and the
 * change event is raised. Every mutating call writes to the progress object, saves it, and in most
 * cases rebuilds the collections, so readers of Collections always see the state after the last
 * rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelreVex.Map;
using DorbeRo.Match2;

public class PostcardChestModel : IPostcardChestModel {

    /// <summary>
    /// Capacity and fixed total for collections built from episode metadata, which carry no
    /// postcards yet.
    /// </summary>
    public const int DEFAULT_POSTCARDS_IN_ROW_COUNT = 4;

    #region Singleton

    private static IPostcardChestModel _instance;

    private PostcardChestJSON _postcardChestJson;

    /// <summary>
    /// Runs on first access to Instance: the reward config is loaded before the first rebuild so
    /// that later reward lookups have data.
    /// </summary>
    private PostcardChestModel() {
        LoadPostcardChestJson();
        UpdateCollections();
    }

    public static IPostcardChestModel Instance {
        get {
            // Created lazily on first read and kept for the process lifetime.
            return _instance ?? (_instance = new PostcardChestModel());
        }
    }

    #endregion

    #region Json config methods

    private void LoadPostcardChestJson() {
        var json = LocalDataManager.LoadData("PostcardChest");
        _postcardChestJson = LocalDataManager.Deserialize<PostcardChestJSON>(json);
    }

    #endregion

    #region Postcards

    public IEnumerable<Postcard> GetPostcards(string collectionId) {
        // Single throws when no collection has this id, or when two do.
        return Collections.Single(c => c.Id == collectionId).Postcards;
    }

    public IEnumerable<Postcard> GetAchievedPostcards(string collectionId) {
        // A postcard counts as achieved here by its IsActive flag, not by the saved isAchieved
        // record.
        return Collections.Single(c => c.Id == collectionId).Postcards.Where(p => p.IsActive);
    }

    public void AchievePostcard(string postcardId) {
        var progress = GetPostcardProgress(postcardId);
        progress.isAchieved = true;
        // Saving before the rebuild keeps the persisted flag in step with what subscribers of the
        // change event read.
        PlayerProgressManager.Instance.SaveProgress();

        UpdateCollections();
    }

    public void AchievePostcard(InformationPoint infoPoint) {
        // Rebuilt first so that postcards from newly loaded episodes can be matched; First throws
        // if no postcard carries this information point's GUID.
        UpdateCollections();

        var collection = Collections.First(c => c.Postcards.Any(p => p.InformationPointGUID == infoPoint.GUID));
        var postcard = collection.Postcards.First(p => p.InformationPointGUID == infoPoint.GUID);

        AchievePostcard(postcard.Id);
    }

    public bool IsPostcardAchieved(string postcardId) {
        var progress = GetPostcardProgress(postcardId);
        return progress.isAchieved;
    }

    #endregion

    #region Collection

    /// <summary>
    /// Replaced wholesale on each rebuild, so a sequence obtained earlier keeps the old ordering.
    /// </summary>
    public IEnumerable<PostcardCollectionData> Collections { get; private set; }

    /// <summary>
    /// Starts with an empty handler so it can be raised without a null check when nobody has
    /// subscribed.
    /// </summary>
    public event Action OnCollectionsChangedEvent = () => { };

    /// <summary>
    /// Generation must precede sorting, because sorting reads the freshly generated list.
    /// </summary>
    public void UpdateCollections() {
        GenerateCollections();
        SortCollections();

        OnCollectionsChangedEvent();
    }

    private void GenerateCollections() {
        var collections = new List<PostcardCollectionData>();

        collections.AddRange(GenerateCollectionsFromEpisodesData());
        collections.AddRange(GenerateCollectionsFromEpisodesMetaData());

        Collections = collections;
    }

    private IEnumerable<PostcardCollectionData> GenerateCollectionsFromEpisodesData() {
        var collections = new List<PostcardCollectionData>();

        var mapController = MapController.Instance;
        var episodeList = mapController.MapEpisodeList;
        foreach (var episode in episodeList) {
            var collectionId = Game.GetEpisodeNameById(episode.episodeNumber);
            var postcards = episode.Postcards;

            // For example, an episode with 5 postcards of which 2 are active gives completeCount 2
            // and totalCount 5.
            var completeCount = postcards.Count(p => p.IsActive);
            var totalCount = postcards.Count;

            // Creates and stores the collection record on first sight, so every episode gets a
            // persisted entry here.
            var collectionProgress = GetCollectionProgress(collectionId);
            // Postcard progress gets an entry for each postcard of the episode that has none yet,
            // including postcards added to an episode after the first seeding.
            foreach (var postcard in episode.Postcards) {
                // Matching by id keeps a rerun from adding duplicates.
                if (collectionProgress.postcards.All(p => p.id != postcard.Id)) {
                    collectionProgress.postcards.Add(new PostcardProgressData {id = postcard.Id});
                }
            }

            // The order index is the episode's position in the map list, which later drives
            // sorting within each group.
            collections.Add(new PostcardCollectionData(
                collectionId,
                true,
                episodeList.IndexOf(episode),
                collectionId,
                postcards,
                totalCount,
                completeCount,
                totalCount,
                collectionProgress.isRewardDispatched
            ));
        }

        return collections;
    }

    private IEnumerable<PostcardCollectionData> GenerateCollectionsFromEpisodesMetaData() {
        var mapController = MapController.Instance;
        var episodesMetaData = mapController.GetRawEpisodeContextList();

        var collections = new List<PostcardCollectionData>();

        foreach (var episodeMetaData in episodesMetaData) {
            var collectionId = episodeMetaData.Name;

            // An empty list, so these collections always report 0 of 4 complete.
            var postcards = new List<Postcard>(DEFAULT_POSTCARDS_IN_ROW_COUNT);
            var completeCount = 0;
            var totalCount = DEFAULT_POSTCARDS_IN_ROW_COUNT;

            collections.Add(new PostcardCollectionData(
                collectionId,
                false,
                episodesMetaData.IndexOf(episodeMetaData),
                collectionId,
                postcards,
                totalCount,
                completeCount,
                totalCount,
                false
            ));
        }

        return collections;
    }

    private void SortCollections() {
        var sorted = new List<PostcardCollectionData>();

        // Groups in display order: claims in progress, then rewards to claim, then claimed
        // rewards, then unavailable episodes; each group is ordered by EpisodeAvailabilityOrder.
        var inProgress = Collections.Where(r => r.IsClaimInProgress && r.IsEpisodeAvailable).OrderBy(r => r.EpisodeAvailabilityOrder);
        var rewardToClaim = Collections.Where(r => !r.IsRewardDispatched && !r.IsClaimInProgress).OrderBy(r => r.EpisodeAvailabilityOrder);
        var rewardClaimed = Collections.Where(r => r.IsRewardDispatched && r.IsEpisodeAvailable).OrderBy(r => r.EpisodeAvailabilityOrder);
        var notAvailable = Collections.Where(r => !r.IsEpisodeAvailable).OrderBy(r => r.EpisodeAvailabilityOrder);

        sorted.AddRange(inProgress);
        sorted.AddRange(rewardToClaim);
        sorted.AddRange(rewardClaimed);
        sorted.AddRange(notAvailable);

        Collections = sorted;
    }
    #endregion

    #region Reward

    public IEnumerable<RewardItem> GetRewards() {
        // The reward set is picked by the shared dispatch index, not by the collection, so
        // successive claims walk through the configured sets in order.
        var currentReward = _postcardChestJson.rewards.FirstOrDefault(r => r.index == ChestProgress.dispatchRewardIndex);
        if (currentReward != null) {
            return currentReward.rewards;
        }
        // An index with no matching config entry yields no items instead of failing.
        return new List<RewardItem>();
    }

    public void DispatchReward(string collectionId) {
        foreach (var reward in GetRewards()) {
            PurchasesController.Instance.WinItem((int) reward.id, reward.quantity);
        }

        var collectionProgress = GetCollectionProgress(collectionId);
        collectionProgress.isRewardDispatched = true;

        // The index wraps back to 1 once it passes the configured sets: with sets indexed 1, 2 and
        // 3, dispatching set 3 moves the index to 4, which is absent, so it becomes 1.
        ChestProgress.dispatchRewardIndex++;

        if (_postcardChestJson.rewards.All(r => r.index != ChestProgress.dispatchRewardIndex)) {
            ChestProgress.dispatchRewardIndex = 1;
        }

        PlayerProgressManager.Instance.SaveProgress();

        UpdateCollections();
    }

    public bool IsRewardDispatched(string collectionId) {
        // Reads the last rebuilt Collections, not the saved progress directly.
        return Collections.Any(c => c.Id == collectionId && c.IsRewardDispatched);
    }

    public bool IsAnyCollectionRewardsAvailable() {
        // True when any collection is neither in a claim nor already rewarded.
        var availableCollections = Collections.Any(c => !c.IsClaimInProgress && !c.IsRewardDispatched);
        return availableCollections;
    }

    public bool IsNewPostcardOpened {
        get {
            var opened = ChestProgress.isNewPostcardOpened;
            return opened;
        }
    }

    public void SetNewPostcardOpened(bool state) {
        ChestProgress.isNewPostcardOpened = state;

        // Opening the chest clears the pending count, so two achievements followed by an open give
        // 2 and then 0.
        if (state) {
            NewPostcardsCount = 0;
        }

        PlayerProgressManager.Instance.SaveProgress();
    }

    public int NewPostcardsCount {
        get {
            return ChestProgress.newPostcardsCount;
        }
        // Private so the count only moves through the opened and achieved setters.
        private set {
            ChestProgress.newPostcardsCount = value;
        }
    }

    public bool IsNewPostcardAchieved {
        get {
            var opened = ChestProgress.isNewPostcardAchieved;
            return opened;
        }
    }

    public void SetNewPostcardAchieved(bool state) {
        ChestProgress.isNewPostcardAchieved = state;

        if (state) {
            // Each call with true adds one, even if the flag was already set.
            NewPostcardsCount++;
        }

        PlayerProgressManager.Instance.SaveProgress();
    }

    #endregion

    #region Progress

    /// <summary>
    /// Read fresh from the player progress manager each time, so all changes here land in the
    /// object that SaveProgress persists.
    /// </summary>
    private PostcardChestProgressData ChestProgress {
        get { return PlayerProgressManager.Instance.progress.postcardChest; }
    }

    private PostcardCollectionProgressData GetCollectionProgress(string collectionId) {
        var progress = ChestProgress.collections.FirstOrDefault(c => c.id == collectionId);
        if (progress == null) {
            progress = new PostcardCollectionProgressData { id = collectionId };
            ChestProgress.collections.Add(progress);
        }
        return progress;
    }

    private PostcardProgressData GetPostcardProgress(string postcardId) {
        // Searches every collection's postcard list for the id, returning the first record found;
        // when none exists, a new record holding only the id is returned.
        var progress = ChestProgress.collections.FirstOrDefault(c => c.postcards.Any(p => p.id == postcardId));
        PostcardProgressData postcardProgress = null;
        if (progress != null && progress.postcards != null) {
            postcardProgress = progress.postcards.SingleOrDefault(p => p.id == postcardId);
        }
        if (postcardProgress == null) {
            postcardProgress = new PostcardProgressData { id = postcardId };
        }
        return postcardProgress;
    }

    #endregion
}
