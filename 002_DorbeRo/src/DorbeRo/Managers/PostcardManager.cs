/*
 * Keeps the postcard collections of the map episodes: static meta loaded in EarlyInit,
 * per-postcard progress states built from that meta, and the index of the next chest reward.
 * Opened map info points are queued by an event handler, and PresentAchievedPostcards later turns
 * them into progress, sends progress to the server and raises OnChange. Progress goes to local
 * saves through GetSaveDTO/ApplySaveDTO and to the server through
 * GenerateServerSaveDTO/ApplyServerSaveDTO. GenerateCollectionsProgress reads the meta list, so it
 * builds nothing until EarlyInit has filled it. Most lookups assume the requested id exists and
 * throw NullReferenceException when it doesn't.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Base.Managers;
using Entitas;
using Injection;
using Newtonsoft.Json;
using Tasks;
using Traveling.Enumerators;
using Traveling.Managers.Map;
using Traveling.Tasks.Map.Animations;
using Traveling.Tasks.ServerRequests;
using DorbeRo.DTO;
using DorbeRo.Enums;
using DorbeRo.Traveling.RequestTasks;
using DorbeRo.UI.Windows;
using DorbeRo.VO;

namespace DorbeRo.Managers
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    public sealed class PostcardManager : IEarlyInitializeManager, IHUDIconPresentedManager,
        IInitializeManager, IPostcardManager, ISavableManager
    {
        /// <summary>
        /// These events start with an empty handler, so Invoke needs no null check. OnChange has no
        /// default handler and is raised with ?.Invoke.
        /// </summary>
        public event Action<PostcardProgress> OnPostcardStateChangedEvent = a => { };
        public event Action<PostcardCollectionProgress> OnCollectionRewardsDispatchedEvent= a => { };
        
        /// <summary>
        /// The public properties hand out copies, so these lists are changed only inside this
        /// class.
        /// </summary>
        private readonly List<PostcardCollectionMeta> _collectionMeta = new List<PostcardCollectionMeta>();
        private readonly List<PostcardCollectionProgress> _collectionProgress = new List<PostcardCollectionProgress>();
        /// <summary>
        /// The reward table is loaded on first use, from local data named "PostcardChest".
        /// </summary>
        private readonly List<PostcardCollectionRewardDTO> _collectionRewards = new List<PostcardCollectionRewardDTO>();
        /// <summary>
        /// Holds the info points opened since the last PresentAchievedPostcards call.
        /// </summary>
        private readonly Queue<MapInfoPoint> _infoPointsToHandle = new Queue<MapInfoPoint>();
        [Inject] private IManageableTaskScheduler _taskScheduler;
        [Inject] private ILocalDataManager _localDataManager;
        [Inject] private IInfoPointsManager _infoPointsManager;
        [Inject] private IWindowsManager _windowsManager;
        [Inject] private IInjector _injector;
        /// <summary>
        /// Rewards are matched on their Index value, not on their list position. Reset sets this to
        /// 1.
        /// </summary>
        private int NextCollectionRewardIndex { get; set; }

        public List<PostcardCollectionMeta> CollectionsMeta =>
            _collectionMeta.Select(c => new PostcardCollectionMeta(c)).ToList();

        public List<PostcardCollectionProgress> CollectionsProgress =>
            _collectionProgress.Select(c => new PostcardCollectionProgress(c)).ToList();

        public int CollectionsMetaCount => _collectionMeta.Count;

        public int CollectionsProgressCount => _collectionProgress.Count;

        public int DiscoveredPostcardsCount { get; set; }

        /// <summary>
        /// True when some collection has its reward available and not yet dispatched.
        /// </summary>
        public bool IsReadyToClaimChestsAvailable => _collectionProgress
            .Any(c => c.IsRewardAvailable() && !c.IsRewardDispatched);

        /// <summary>
        /// Reset sets this flag, so progress is rebuilt from meta at the next Init rather than at
        /// the moment of Reset.
        /// </summary>
        private bool _isNeedToRegenerateCollectionProgress;

        public void Init()
        {
            if (_isNeedToRegenerateCollectionProgress)
            {
                GenerateCollectionsProgress();
                
                _isNeedToRegenerateCollectionProgress = false;
            }
            
            _infoPointsManager.OnInfoPointOpenedEvent += OnInfoPointOpenedCallback;
        }

        private void LoadCollectionsRewards()
        {
            _collectionRewards.Clear();

            // If the data deserializes to null, AddRange throws ArgumentNullException.
            var savedData = _localDataManager.LoadData("PostcardChest", false, false);
            var deserializedData = JsonConvert.DeserializeObject<List<PostcardCollectionRewardDTO>>(savedData);

            _collectionRewards.AddRange(deserializedData);
        }

        /// <summary>
        /// Discards all progress and builds one entry per meta collection, with every postcard
        /// Closed and the reward not dispatched.
        /// </summary>
        private void GenerateCollectionsProgress()
        {
            _collectionProgress.Clear();
            
            foreach (var collectionMeta in _collectionMeta)
            {
                // The list was just cleared, so this only finds a match when two meta collections
                // share an Id; the later one is then skipped and the first one wins.
                var collectionProgress = _collectionProgress.Find(c => c.Id == collectionMeta.Id);
                
                if (collectionProgress == null)
                {
                    // Postcards returns fresh copies on each read, so it is read once per
                    // collection and not once per index.
                    var postcards = collectionMeta.Postcards;
                    var postcardsProgress = new List<PostcardProgress>();

                    for (int i = 0; i < postcards.Count; i++)
                    {
                        var postcard = postcards[i];
                        var postcardProgress = new PostcardProgress
                        {
                            Id = postcard.Id,
                            InfoPointId = postcard.InfoPointId,
                            State = PostcardStates.Closed
                        };
                        postcardsProgress.Add(postcardProgress);
                    }
                    
                    collectionProgress = new PostcardCollectionProgress
                    {
                        Id = collectionMeta.Id,
                        IsRewardDispatched = false,
                        Postcards = postcardsProgress
                    };
                    
                    _collectionProgress.Add(collectionProgress);
                }
            }
        }

        public void ReportPostcardProgressState(string infoPointId, PostcardStates state)
        {
            OnPostcardStateChangedEvent.Invoke(
                new PostcardProgress(ChangePostcardProgressState(infoPointId, state)));
        }

        /// <summary>
        /// The lookup chain runs from the info point id to the meta collection, then to the
        /// postcard id, the progress collection and the progress postcard. An info point id found
        /// in no meta collection makes the first Find return null, and the next line throws.
        /// </summary>
        private PostcardProgress ChangePostcardProgressState(string infoPointId, PostcardStates state)
        {
            var collectionMeta = _collectionMeta.Find(c => c.IsPostcardExists(p => p.InfoPointId == infoPointId));
            var postcardMeta = collectionMeta.FindPostcard(p => p.InfoPointId == infoPointId);
            var collectionProgress = _collectionProgress
                .Find(c => c.IsPostcardExists(p => p.Id == postcardMeta.Id));
            var postcardProgress = collectionProgress.FindPostcard(p => p.Id == postcardMeta.Id);
            // The state is set on the found object and then passed to ReportPostcardProgress, so
            // the collection receives the change whether FindPostcard returns the stored item or a
            // copy.
            postcardProgress.State = state;

            collectionProgress.ReportPostcardProgress(postcardProgress);

            return new PostcardProgress(postcardProgress);
        }

        /// <summary>
        /// Uses the same lookup chain without changing anything, so an unknown id throws here as
        /// well.
        /// </summary>
        public PostcardStates GetPostcardState(string infoPointId)
        {
            var collectionMeta = _collectionMeta.Find(c => c.IsPostcardExists(p => p.InfoPointId == infoPointId));
            var postcardMeta = collectionMeta.FindPostcard(p => p.InfoPointId == infoPointId);
            var collectionProgress = _collectionProgress
                .Find(c => c.IsPostcardExists(p => p.Id == postcardMeta.Id));
            return collectionProgress.FindPostcard(p => p.Id == postcardMeta.Id).State;
        }

        public void ReportDispatchCollectionReward(string collectionId)
        {
            // The table is reloaded when it is empty or contains null entries.
            if (_collectionRewards == null || _collectionRewards.Count == 0 ||
                _collectionRewards.Any(r=> r == null))
            {
                LoadCollectionsRewards();
            }
            
            var collectionProgress = _collectionProgress.Find(c => c.Id == collectionId);
            // If no reward has an Index equal to NextCollectionRewardIndex, rewards is null and
            // the next statement throws.
            var rewards = _collectionRewards.Find(r => r.Index == NextCollectionRewardIndex);
            var rewardsAtWindow = rewards.RewardsDTO.Select(
                r => new RewardItem
                {
                    Id = (GeneralItemId) r.Id,
                    Quantity = r.Quantity
                }).ToList();

            var data = new RewardsWindowData
            {
                Type = ChestType.Postcard,
                Rewards = rewardsAtWindow,
                OnRewardReceived = items =>
                {
                    // Example: with Indexes 1, 2 and 3 loaded and the current index at 3, there is
                    // no entry 4, so the index wraps to the first loaded entry's Index. The +1
                    // lookup expects consecutive Indexes; with 1, 2, 4, claiming at 2 wraps back
                    // instead of reaching 4.
                    var nextRewards = _collectionRewards.Find(r => r.Index == NextCollectionRewardIndex + 1);

                    if (nextRewards != null)
                    {
                        NextCollectionRewardIndex++;
                    }
                    else
                    {
                        NextCollectionRewardIndex = _collectionRewards[0].Index;
                    }

                    // collectionProgress was looked up before the window opened; an unknown
                    // collectionId leaves it null, and this line throws.
                    collectionProgress.IsRewardDispatched = true;
                    RaiseOnChanged();
                    
                    // The same two server requests as in PresentAchievedPostcards send the updated
                    // progress.
                    var taskQueue = new List<ITask>
                    {
                        new ProgressSendAllRequestTask(_injector),
                        new ReportServerDictionaryRequestTask(_injector)
                    };
                    _taskScheduler.ExecuteImmediately(new TaskQueue(taskQueue));

                    OnCollectionRewardsDispatchedEvent.Invoke(new PostcardCollectionProgress(collectionProgress));
                }
            };
            _windowsManager.Open(WindowId.REWARDS, data);
        }

        public PostcardCollectionMeta FindCollectionMeta(string id)
        {
            // A missing id makes Find return null, and the copy constructor throws when it reads
            // other.Id.
            return new PostcardCollectionMeta(_collectionMeta.Find(c => c.Id == id));
        }

        public PostcardCollectionProgress FindCollectionProgress(string id)
        {
            // A missing id passes null to the copy constructor.
            return new PostcardCollectionProgress(_collectionProgress.Find(c => c.Id == id));
        }

        public PostcardMeta FindPostcardMetaByPostcardId(string postcardId)
        {
            var collectionMeta = _collectionMeta.Find(c => c.IsPostcardExists(p => p.Id == postcardId));
            // Returns a copy, and throws when no collection contains that postcard id.
            return collectionMeta.FindPostcard(p => p.Id == postcardId);
        }

        public PostcardMeta FindPostcardMetaByInfoPointId(string infoPointId)
        {
            var collectionMeta = _collectionMeta.Find(c => c.IsPostcardExists(p => p.InfoPointId == infoPointId));
            return collectionMeta.FindPostcard(p => p.InfoPointId == infoPointId);
        }

        public PostcardProgress FindPostcardProgress(string postcardId)
        {
            var collectionProgress = _collectionProgress.Find(c => c.IsPostcardExists(p => p.Id == postcardId));
            // Throws when no progress collection holds that postcard id.
            return collectionProgress.FindPostcard(p => p.Id == postcardId);
        }

        private void OnInfoPointOpenedCallback(MapInfoPoint infoPoint)
        {
            // Only queues the point; PresentAchievedPostcards consumes it later.
            _infoPointsToHandle.Enqueue(infoPoint);
        }

        public void PresentAchievedPostcards(Action doneCallback)
        {
            var taskSeqBuilder = new TaskSequenceBuilder();
            
            // With exactly one queued point, only an animation task is added and no state is
            // changed here. With two or more, each point is marked Passed at once and counted,
            // without animation. With none, the loop does nothing.
            var showChain = _infoPointsToHandle.Count == 1;
            
            while (_infoPointsToHandle.Count > 0)
            {
                var infoPoint = _infoPointsToHandle.Dequeue();
                
                if (showChain)
                {
                    taskSeqBuilder.Add(new AnimateAchievePostcardTask(_injector, infoPoint.Meta,
                        FindPostcardMetaByInfoPointId(infoPoint.Meta.Id)));
                }
                else
                {
                    ReportPostcardProgressState(infoPoint.Meta.Id, PostcardStates.Passed);
                    // The counter is never decreased here, so it is cumulative; only ApplySaveDTO
                    // or the setter lowers it.
                    DiscoveredPostcardsCount++;
                }
            }

            // Because the count is cumulative, once any postcard has been discovered every later
            // call schedules RaiseOnChanged.
            if (DiscoveredPostcardsCount > 0)
            {
                taskSeqBuilder.Add(new ActionTask(RaiseOnChanged, TaskThreadExecute.Main));
            }
            
            var taskQueue = new List<ITask>
            {
                new ProgressSendAllRequestTask(_injector),
                new ReportServerDictionaryRequestTask(_injector)
            };
            // The server requests go on their own queue, separate from the sequence built above,
            // so they don't wait for its tasks.
            _taskScheduler.ExecuteImmediately(new TaskQueue(taskQueue));
            
            // doneCallback is always the last task of the sequence and runs on the main thread.
            taskSeqBuilder.Add(new ActionTask(doneCallback, TaskThreadExecute.Main));
            _taskScheduler.ExecuteImmediately(taskSeqBuilder.Build());
        }

        public void ConvertAndApplyLegacyProgress(PostcardChestProgressDTO postcardChest)
        {
            // Regenerating first sets every postcard back to Closed, so only the states listed in
            // the legacy data survive.
            GenerateCollectionsProgress();

            foreach (var collection in postcardChest.Collections)
            {
                var targetCollection = _collectionProgress.Find(c => c.Id == collection.Id);

                // A legacy collection id that is missing from the meta leaves targetCollection
                // null and throws. Unknown postcards, by contrast, are skipped below.
                targetCollection.IsRewardDispatched = collection.IsRewardDispatched;
                
                for (int i = 0; i < collection.Postcards.Count; i++)
                {
                    var postcard = collection.Postcards[i];
                    var targetPostcard = targetCollection.FindPostcard(p => p.Id == postcard.Id);

                    if (targetPostcard == null)
                    {
                        continue;
                    }

                    targetPostcard.State = postcard.IsAchieved ? 
                        PostcardStates.Passed : PostcardStates.Closed;
                    
                    targetCollection.ReportPostcardProgress(targetPostcard);
                }
            }
            
            RaiseOnChanged();
        }

        /// <summary>
        /// Any state other than Closed is saved as achieved, and ApplyServerSaveDTO reads it back
        /// as Passed. Both "new postcard" flags are always sent as true.
        /// </summary>
        public PostcardStorageDTO GenerateServerSaveDTO()
        {
            return new PostcardStorageDTO
            {
                ChestProgress = new PostcardChestProgressDTO
                {
                    DispatchRewardIndex = NextCollectionRewardIndex,
                    IsNewPostcardOpened = true,
                    IsNewPostcardAchieved = true,
                    Collections = CollectionsProgress
                        .Select(cp => new PoscardCollectionProgressDTO
                        {
                            Id = cp.Id,
                            IsRewardDispatched = cp.IsRewardDispatched,
                            Postcards = cp.Postcards.Select(p =>
                                new PostcardProgressDTO
                                {
                                    Id = p.Id,
                                    IsAchieved = p.State != PostcardStates.Closed
                                }).ToList()
                        }).ToList()
                }
            };
        }

        public void ApplyServerSaveDTO(PostcardStorageDTO dto)
        {
            if (dto == null || dto.ChestProgress == null)
            {
                return;
            }
            
            // Everything is reset to Closed first, so postcards absent from the DTO end up Closed.
            GenerateCollectionsProgress();

            // Postcard Ids here are matched against postcard Id or InfoPointId. An entry that
            // matches no postcard throws.
            var postcardsInAllCollections = dto.ChestProgress
                .Collections
                .SelectMany(p => p.Postcards)
                .ToList();

            for (int i = 0; i < postcardsInAllCollections.Count; i++)
            {
                var point = postcardsInAllCollections[i];
                var targetCollection = _collectionProgress
                    .Find(c => c.IsPostcardExists(p => p.Id == point.Id || p.InfoPointId == point.Id));
                var targetPostcard = targetCollection.FindPostcard(p => p.Id == point.Id) ??
                    targetCollection.FindPostcard(p => p.InfoPointId == point.Id);
                
                // The state is changed through ChangePostcardProgressState directly, so
                // OnPostcardStateChangedEvent is not raised for loaded states.
                ChangePostcardProgressState(targetPostcard.InfoPointId, point.IsAchieved ? 
                    PostcardStates.Passed : PostcardStates.Closed);
            }

            // The reward index is taken as stored, with no check against the reward table.
            NextCollectionRewardIndex = dto.ChestProgress.DispatchRewardIndex;
            // Unlike postcards, collections with unknown ids are skipped here instead of throwing.
            foreach (var collectionProgressDto in dto.ChestProgress.Collections)
            {
                var collectionProgress =  
                    _collectionProgress.Find(c => c.Id == collectionProgressDto.Id);
                if (collectionProgress != null)
                {
                    collectionProgress.IsRewardDispatched = collectionProgressDto.IsRewardDispatched;
                }
            }
        }

        public void RaiseOnChanged()
        {
            OnChange?.Invoke();
        }

        public event Action OnChange;
        public event Action OnAllMetaLoadedEvent;

        public void Reset()
        {
            // DiscoveredPostcardsCount is left unchanged.
            NextCollectionRewardIndex = 1;
            _isNeedToRegenerateCollectionProgress = true;
        }

        public object GetSaveDTO()
        {
            // CollectionsProgress returns copies, so the save does not share objects with the live
            // progress.
            return new PostcardsSaveDTO
            {
                Collections = CollectionsProgress,
                NextPostcardCollectionRewardIndex = NextCollectionRewardIndex,
                DiscoveredPostcardsCount = DiscoveredPostcardsCount
            };
        }

        public void ApplySaveDTO(object save)
        {
            // Any other object, null included, falls through to Reset.
            if (save is PostcardsSaveDTO dto)
            {
                _collectionProgress.Clear();
                // Progress is replaced with copies of the saved entries, with no check against the
                // loaded meta; a null Collections list throws.
                _collectionProgress.AddRange(dto.Collections.Select(c=> new PostcardCollectionProgress(c)));
                NextCollectionRewardIndex = dto.NextPostcardCollectionRewardIndex;
                DiscoveredPostcardsCount = dto.DiscoveredPostcardsCount;
            }
            else
            {
                Reset();
            }
        }

        /// <summary>
        /// The icon is always reported as available, so OnIconAvailabilityChangedEvent is never
        /// raised here.
        /// </summary>
        public bool IsIconAvailable => true;
        
        public event Action<Type> OnIconAvailabilityChangedEvent = a => { };

        public bool IsBackgroundEarlyInit => true;
        public event Action<IEarlyInitializeManager> OnEarlyInitEvent = a => { };

        public void EarlyInit()
        {
            _collectionMeta.Clear();
            const string path = "UIElements/Map/Episodes/Meta/";
            // The manifest is a list of file names, and each name is loaded from the same folder
            // as the manifest.
            var postcardsManifestBinary = _localDataManager.LoadBinaryData(Path.Combine(path, "EpisodesPostcardsManifest"), false);
            var manifest = _localDataManager.Deserialize<List<string>>(postcardsManifestBinary);
            // i holds the manifest count and j is the index, so collections are added in manifest
            // order.
            for (int i = manifest.Count, j = 0; j < i; j++)
            {
                var meta = _localDataManager.LoadBinaryData(Path.Combine(path, manifest[j]), false);
                var collectionToAdd = _localDataManager.Deserialize<PostcardCollectionMeta>(meta);
                _collectionMeta.Add(collectionToAdd);
            }
    
            // Listeners are notified only after every collection has been added.
            OnEarlyInitEvent.Invoke(this);
        }
    }

    [Serializable]
    public class PostcardsSaveDTO : ManagerSaveDTOBase
    {
        public List<PostcardCollectionProgress> Collections { get; set; }

        public int NextPostcardCollectionRewardIndex { get; set; }
        public int DiscoveredPostcardsCount { get; set; }
    }
}
