/*
 * Lists the player's postcard collections, each with its postcards, grouped as in progress, ready
 * to claim, collected or locked. Each time the view is filled, Entities rebuilds the groups from
 * the postcard manager's meta and progress and flattens them into one list. Tapping a collection
 * claims its reward when allowed. Tapping a postcard either shows a hint for a closed card or
 * opens the details window. When rewards are dispatched, the list is rebuilt in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Base.Managers;
using Injection;
using Traveling.Managers.Map;
using DorbeRo.Enums;
using DorbeRo.Hint;
using DorbeRo.Managers;

namespace Traveling.UI.Windows
{
    public class PostcardStorageWindowMediator : BaseWindowMediator<PostcardStorageWindowView, WindowData>
    {
        /// <summary>
        /// Keys of _entities; a collection lands in exactly one group per rebuild.
        /// </summary>
        private enum CollectionGroupTypes
        {
            InProgress,
            ReadyToClaim,
            Collected,
            Locked,
        }
        
        [Inject]
        private IPostcardManager _postcardManager;
        
        [Inject]
        private ITBLocalizationManager _localizationManager;

        [Inject]
        private ISpriteManager _spriteManager;
        
        [Inject]
        private ISoundManager _soundManager;

        [Inject]
        private IHintManager _hintManager;

        [Inject]
        private IMapProgressManager _mapProgressManager;
        
        /// <summary>
        /// One reused buffer per group, cleared at the start of every Entities read.
        /// GenerateEntitiesGroup concatenates them in the dictionary's key enumeration order.
        /// </summary>
        private readonly Dictionary<CollectionGroupTypes, List<PostcardCollectionEntity>> _entities = new Dictionary<CollectionGroupTypes, List<PostcardCollectionEntity>>
        {
            {CollectionGroupTypes.InProgress, new List<PostcardCollectionEntity>()},
            {CollectionGroupTypes.ReadyToClaim, new List<PostcardCollectionEntity>()},
            {CollectionGroupTypes.Collected, new List<PostcardCollectionEntity>()},
            {CollectionGroupTypes.Locked, new List<PostcardCollectionEntity>()}
        };

        public override void Mediate(object value)
        {
            base.Mediate(value);
            
            Target.COLLECTION_OPEN += OnCollectionOpenClickedCallback;
            Target.POSTCARD_OPEN += OnPostcardOpenClickedCallback;
            // Unsubscribed in UnMediate, so reward dispatches rebuild the list only while this
            // mediator is active.
            _postcardManager.OnCollectionRewardsDispatchedEvent += OnCollectionRewardsDispatchedCallback;
        }

        public override void UnMediate()
        {
            base.UnMediate();
            
            Target.COLLECTION_OPEN -= OnCollectionOpenClickedCallback;
            Target.POSTCARD_OPEN -= OnPostcardOpenClickedCallback;
            _postcardManager.OnCollectionRewardsDispatchedEvent -= OnCollectionRewardsDispatchedCallback;
        }

        protected override void UpdateLocales()
        {
            Target.TitleLabel = _localizationManager.Localize("PostcardStoragePopUpTitle",LocalesCategory.Default);
            // Localizes through the base LocalizationManager, while the title uses the injected
            // manager.
            Target.Localize(LocalizationManager.Localize("Open",LocalesCategory.Default));
        }

        public override void ShowStart()
        {
            base.ShowStart();
            Target.SetData(Entities);
            UpdateLocales();
            
            // Reset after the view is filled, so the count of newly discovered postcards clears
            // once the player has seen the storage.
            _postcardManager.DiscoveredPostcardsCount = 0;
        }
        
        public override void HideEnd()
        {
            base.HideEnd();
            // Clears the view after hiding; ShowStart refills it through SetData on the next show.
            Target.Clear();
        }

        #region Entities Generation
        
        /// <summary>
        /// Rebuilds on every read: it clears and refills _entities and allocates new entity objects
        /// each time.
        /// </summary>
        private List<PostcardCollectionEntity> Entities
        {
            get
            {
                List<PostcardCollectionMeta> colectionsMeta = _postcardManager.CollectionsMeta;
                List<PostcardCollectionProgress> colectionsProgress = _postcardManager.CollectionsProgress;

                foreach (var group in _entities.Keys)
                {
                    _entities[group].Clear();
                }

                for (int i = 0; i < _postcardManager.CollectionsMetaCount; i++)
                {
                    PostcardCollectionMeta postcardCollectionMeta = colectionsMeta[i];
                    // Every meta collection needs a progress entry with the same id. A missing
                    // entry leaves this null, and FillCollectionEntity dereferences it.
                    PostcardCollectionProgress postcardCollectionProgress =
                        colectionsProgress.Find(c => c.Id == postcardCollectionMeta.Id);

                    PostcardCollectionEntity postcardCollectionEntity = new PostcardCollectionEntity();

                    FillCollectionEntity(postcardCollectionEntity, postcardCollectionMeta, postcardCollectionProgress);
                    GeneratePostcardEntity(postcardCollectionEntity, postcardCollectionMeta, postcardCollectionProgress);

                    AddCollectionEntityToGroup(postcardCollectionEntity);
                }

                return GenerateEntitiesGroup();
            }
        }
        
        private List<PostcardCollectionEntity> GenerateEntitiesGroup()
        {
            List<PostcardCollectionEntity> collectionEntities = new List<PostcardCollectionEntity>();

            foreach (var groupKey in _entities.Keys)
            {
                collectionEntities.AddRange(_entities[groupKey]);
            }

            return collectionEntities;
        }

        private void FillCollectionEntity(PostcardCollectionEntity collectionEntity,
            PostcardCollectionMeta postcardCollectionMeta, PostcardCollectionProgress postcardCollectionProgress)
        {
            collectionEntity.Id = postcardCollectionMeta.Id;
            // Counts the postcards that are not Closed. With 3 of 5 open, current is 3, total is 5
            // and the progress bar is enabled.
            collectionEntity.ProgressCurrentValue = postcardCollectionProgress.GetPostcardsCount(p => p.State != PostcardStates.Closed);
            collectionEntity.ProgressTotalValue = postcardCollectionProgress.PostcardsCount;
            collectionEntity.IsProgressEnabled = collectionEntity.ProgressCurrentValue != collectionEntity.ProgressTotalValue;
            
            // The collection id is passed as the episode id, and an open episode makes the
            // collection available.
            bool isEpisodeComplete = _mapProgressManager.IsEpisodeOpen(collectionEntity.Id);

            // The open button needs every postcard open and the reward not yet dispatched. For
            // example, 5 of 5 open with no dispatch enables it.
            collectionEntity.IsOpenButtonEnabled = !collectionEntity.IsProgressEnabled && !postcardCollectionProgress.IsRewardDispatched;
            collectionEntity.IsBottomPanelEnabled = isEpisodeComplete && !postcardCollectionProgress.IsRewardDispatched;
            collectionEntity.IsAvailable = isEpisodeComplete;

            // An unavailable collection gets the generic NextCity title instead of its city name.
            collectionEntity.Name = isEpisodeComplete ? _localizationManager.Localize(postcardCollectionMeta.Id, LocalesCategory.City) : _localizationManager.Localize("NextCity");
        }

        private void GeneratePostcardEntity(PostcardCollectionEntity entity,
            PostcardCollectionMeta postcardCollectionMeta, PostcardCollectionProgress postcardCollectionProgress)
        {
            entity.Postcards = new List<PostcardEntity>();
            
            // Postcards are listed by OpenOrder, not in meta order.
            List<PostcardMeta> postcardsMeta = postcardCollectionMeta.Postcards.OrderBy(p => p.OpenOrder).ToList();
            List<PostcardProgress> postcardsProgress = postcardCollectionProgress.Postcards;
            
            for (int j = 0; j < postcardsMeta.Count; j++)
            {
                PostcardMeta postcardMeta = postcardsMeta[j];
                
                // Each postcard meta needs a progress entry with the same id, because its state is
                // read just below.
                PostcardProgress postcardProgress = postcardsProgress.Find(pp => pp.Id == postcardMeta.Id);
                // Without a preview id, the sprite lookup receives an empty name.
                string postcardName = postcardMeta.PreviewCardResourceId != null ? Path.GetFileNameWithoutExtension(postcardMeta.PreviewCardResourceId).ToUpper() : string.Empty;
                
                PostcardEntity postcardEntity = new PostcardEntity
                {
                    Id = postcardMeta.Id,
                    PreviewSprite = _spriteManager.GetSprite(postcardName),
                    IsLocked =  postcardProgress.State == PostcardStates.Closed
                };
                
                entity.Postcards.Add(postcardEntity);
            }
        }

        private void AddCollectionEntityToGroup(PostcardCollectionEntity entity)
        {
            // Trace of the branches. Incomplete and available gives InProgress, and incomplete and
            // unavailable gives Locked. Complete with the reward undispatched gives ReadyToClaim
            // even when unavailable. Complete, dispatched and available gives Collected, and
            // complete, dispatched and unavailable gives Locked.
            CollectionGroupTypes group = CollectionGroupTypes.InProgress;
            
            if (entity.IsProgressEnabled && entity.IsAvailable)
            {
                group = CollectionGroupTypes.InProgress;
            }
            else if (entity.IsOpenButtonEnabled)
            {
                group = CollectionGroupTypes.ReadyToClaim;
            }
            else if (!entity.IsProgressEnabled && entity.IsAvailable)
            {
                group = CollectionGroupTypes.Collected;
            }
            else if (!entity.IsAvailable)
            {
                group = CollectionGroupTypes.Locked;
            }

            _entities[group].Add(entity);
        }
        
        #endregion

        private void OnCollectionRewardsDispatchedCallback(PostcardCollectionProgress collectionProgress)
        {
            // Rebuilds the whole list from current progress after any collection's reward is
            // dispatched, not only the collection passed in.
            Target.Clear();
            Target.SetData(Entities);
            UpdateLocales();
        }

        private void OnCollectionOpenClickedCallback(string collectionId)
        {
            _soundManager.Play(AudioNames.TapButtonSound, 1, false);

            PostcardCollectionProgress postcardCollectionProgress = _postcardManager.FindCollectionProgress(collectionId);
            // Claims only while the reward is pending and available. The window closes before the
            // dispatch is reported.
            if (!postcardCollectionProgress.IsRewardDispatched && postcardCollectionProgress.IsRewardAvailable())
            {
                Close(false);
                _postcardManager.ReportDispatchCollectionReward(collectionId);
            }
        }

        private void OnPostcardOpenClickedCallback(string postcardId)
        {
            _soundManager.Play(AudioNames.TapButtonSound, 1, false);
            PostcardMeta postcardMeta = _postcardManager.FindPostcardMetaByPostcardId(postcardId);
            PostcardProgress postcardProgress = _postcardManager.FindPostcardProgress(postcardId);

            // A closed postcard shows a three-second bubble hint with the PassLevels key instead
            // of opening.
            if (postcardProgress.State == PostcardStates.Closed)
            {
                HintData hintData = new HintData
                {
                    showTime = 3f,
                    type = HintType.Bubble,
                    messageKey = "PassLevels"
                };

                _hintManager.Notify(hintData);
            }
            else
            {
                // An open postcard opens the details window with its meta.
                WindowManager.ForceOpen(WindowId.POSTCARD_DETAILS, new PostcardDetailsWindowData{Meta = postcardMeta});
            }
        }
    }
}
