/*
 * Builds and runs a vertically scrolling map of episodes and moves the player icon across its
 * level points. Start calls LoadMap, which gathers the MapEpisode children, spawns a pooled
 * episode for each completed episode that has a matching context, and sizes everything to the
 * canvas width. One frame later InitializeMap computes layout sizes, picks the episode and level
 * for the player icon, spawns the icon and light, scrolls to them, and raises MapInitialized.
 * ScrollMap crossing events then grow and shrink a window of active episodes between
 * _currentBottomEpisode and _currentTopEpisode. StartSelectedLevel writes the chosen level into
 * player progress and opens the level start state, either directly or through postponed popups.
 */
namespace TelreVex.Map
{
    using global::MagicBakery.TimeManagement;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine.UI;
    using UnityEngine;
    using MultyPool;
    using CustomDebugLogger;
    using ClanSystem;

    public class MapController : MonoBehaviour
    {
        /// <summary>
        /// Each static event starts with an empty handler, so invoking it with no subscribers does
        /// nothing. MapInitialized carries true after the initial setup, or LoadEpisode's
        /// starChestWinCheck.
        /// </summary>
        public static event Action<bool> MapInitialized = (bool a) => { return; };
        public static event Action OnAddedNewEpisode = () => { return; };
        public static event Action OnStartLockMapScroll = () => { return; };
        public static event Action OnEndLockMapScroll = () => { return; };
        public static event Action<bool> OnVisibleUI = (bool a) => { return; };
        /// <summary>
        /// True from the start of AnimatePlayerIcon until its final step, so other code can tell
        /// whether the icon is still flying.
        /// </summary>
        public static bool IsPlayerIconFly { get; private set; }

        /// <summary>
        /// Set in OnEnable and cleared in OnDisable, so it is null while the controller is
        /// disabled.
        /// </summary>
        public static MapController Instance { get; private set; }

        public List<MapEpisode> MapEpisodeList
        {
            get { return _mapEpisodes; }
        }

        /// <summary>
        /// Holds contexts for episodes not yet placed on the map. LoadMap and LoadEpisode remove
        /// each entry they spawn, and GetEpisodeContextList offers the first two that remain.
        /// </summary>
        private List<MapEpisodeContext> _mapEpisodeContextList = new List<MapEpisodeContext>();
        /// <summary>
        /// Starts with the MapEpisode children and grows as LoadEpisode appends spawned episodes.
        /// Every episode index in this class is a position in this list.
        /// </summary>
        private List<MapEpisode> _mapEpisodes = new List<MapEpisode>();
        private List<IRewardAnimation> _powerUpElements = new List<IRewardAnimation>();
        /// <summary>
        /// Inclusive window of list indexes whose episodes are active. Both ends stay -1 until
        /// PrepareContentPosition first sets them, and PrepareContentPosition uses that -1 to skip
        /// deactivating an old window.
        /// </summary>
        private int _currentTopEpisode = -1;
        private int _currentBottomEpisode = -1;

        public GameObject mapEpisodeCaptionPref;

        [SerializeField]
        private VerticalLayoutGroup _content;

        [SerializeField]
        private RectTransform _canvasUIRectTransform;

        [SerializeField]
        private RectTransform _cloudRectTransform;

        private RectTransform _contentRectTransform;
        private SlideMenu _slideMenu;
        private PlayerIcon _playerIcon;
        private GameObject _light;
        GameObject _powerUpRew;

        private PlayerProgress _progress
        {
            get { return PlayerProgressManager.Instance.progress; }
        }

        /// <summary>
        /// Target of the player icon, as a list index and a level index. A level of -1, set by
        /// LoadEpisode for an episode opened by dialog, makes InitializePlayerIcon fly in from the
        /// previous episode.
        /// </summary>
        private int _episodeToPlacePlayerIcon;
        private int _levelToPlacePlayerIcon;

        /// <summary>
        /// Set in InitializeMap from the content child count. _spacing holds the absolute value of
        /// the layout spacing, so a negative spacing counts the same as a positive one.
        /// </summary>
        private float _oneHalfSize = 0;
        private float _spacing = 0;
        /// <summary>
        /// Cursor used only by AnimateActionsOnMap. SetPointIndexesAfterTutorial resets the level
        /// part.
        /// </summary>
        private int _episodeNum;
        private int _levelNum;

        /// <summary>
        /// Kept so that a new icon animation can stop one that is still running.
        /// </summary>
        private IEnumerator _iconAnimationCoro;
        /// <summary>
        /// The width stays 0. InitializeMap sets the height, and every later MapEpisode.Initialize
        /// call receives this value.
        /// </summary>
        private Vector2 _episodeRaycastSize;

        /// <summary>
        /// Each subscription made here has a matching removal in OnDisable.
        /// </summary>
        private void OnEnable()
        {
            Instance = this;

            PointController.OnClick += OnPointerClicked;
            LoaderScene.OnLoadingScene += OnLoadingScene;
            ScrollMap.OnEpisodeViewPointCrossed += OnEpisodeViewPointCross;
            ScrollMap.OnEpisodeViewLostPointCrossed += OnEpisodeViewLostPointCrossed;
        }

        private void OnDisable()
        {
            Instance = null;

            PointController.OnClick -= OnPointerClicked;
            LoaderScene.OnLoadingScene -= OnLoadingScene;
            ScrollMap.OnEpisodeViewPointCrossed -= OnEpisodeViewPointCross;
            ScrollMap.OnEpisodeViewLostPointCrossed -= OnEpisodeViewLostPointCrossed;

            // Returns the icon, the light, the power-up reward and every episode to their pools
            // immediately, and empties _mapEpisodes.
            DespawnMapElements(0);
        }

        private void OnDestroy()
        {
            // WaitForAllPopupsClose stays subscribed until the state returns to None, so it is
            // removed here in case that never happened.
            MagicBakery.StateController.OnStateChanged -= WaitForAllPopupsClose;
        }

        private void Start()
        {
            // Cached before Initialize, because JumpToLevel writes to this transform during map
            // setup.
            _contentRectTransform = _content.GetComponent<RectTransform>();
            
            Initialize();

            // The force-update reward is queued only from level 2 on. It waits until no state is
            // opening and no tutorial is active.
            if (GeneralPlayerPrefs.isNeedUpdateReward && PlayerProgressManager.Instance.progress.currentLevel >= 2)
            {
                var popUp = new PostponedPopUpManager.PopUpItem(EPopUpPriority.ForceUpdateReward);

                popUp.SetCondition(() =>
                {
                    return   
                    MagicBakery.StateManager.Instance.isOpeningState == false && TutorialMetaGame.IsAnyTutorialActive == false;
                });

                popUp.SetAction(() =>
                {
                    MagicBakery.StateManager.Instance.ChangeState(MagicBakery.StateType.ForceUpdateReward);
                });

                MagicBakery.StateManager.Instance.PostponedPopUp.Add(popUp);
            }
        }

        /// <summary>
        /// LoadMap runs to completion first. InitializeMap needs the episode list and the _spacing
        /// value that LoadMap fills in.
        /// </summary>
        private void Initialize()
        {
            LoadMap();
            StartCoroutine(InitializeMap());
        }
        /// <summary>
        /// Scales the root to size times EpisodeWidthScaleRate. It then centers a child named
        /// ContentEpisode at the unscaled size and scales it by the same rate. For a canvas 1440
        /// wide, the rate is about 1.333, so 1080x1920 gives a root of 1440x2560 and an inner
        /// 1080x1920 scaled by 1.333. With no such child, only the root changes.
        /// </summary>
        void UpdateEpisodeSize(Transform transform, Vector2 size)
        {
            RectTransform rect = transform.GetComponent<RectTransform>();
            rect.sizeDelta = size * EpisodeWidthScaleRate;

            // Includes inactive children and the transform itself in the search.
            List<Transform> list = new List<Transform>(transform.GetComponentsInChildren<Transform>(true));
            Transform el = list.Find(x => x.gameObject.name == "ContentEpisode");

            if (el == null)
            {
                return;
            }

            RectTransform elRT = el.GetComponent<RectTransform>();

            if (elRT == null)
            {
                return;
            }

            elRT.anchorMin = new Vector2(0.5f, 0.5f);
            elRT.anchorMax = new Vector2(0.5f, 0.5f);
            Vector2 sd = size;
            elRT.anchoredPosition = Vector3.zero;
            elRT.sizeDelta = sd;
            el.localScale = new Vector3(EpisodeWidthScaleRate, EpisodeWidthScaleRate, 1f);
        }

        public void UpdateEpisodeContextList()
        {
            // Replaces the list reference. Later Remove calls act on the list returned here.
            _mapEpisodeContextList = AssetBundleManager.Instance.GetEpisodeContextList();
        }

        private void LoadMap()
        {
            // Includes inactive episodes. At least one MapEpisode child must exist, because
            // _mapEpisodes[0] is read next.
            var mapEpisodes = GetComponentsInChildren<MapEpisode>(true);
            _mapEpisodes = new List<MapEpisode>(mapEpisodes);
            _spacing = Mathf.Abs(_content.spacing);

            UpdateEpisodeSize(_cloudRectTransform, new Vector2(1080, 960));
            UpdateEpisodeSize(_mapEpisodes[0].transform, new Vector2(1080, 1920));
            UpdateEpisodeContextList();

            PlayerProgress progress = PlayerProgressManager.Instance.progress;

            // Completed episode ids with no matching context are skipped. Matching ones leave the
            // context list before LoadEpisode spawns them, so no context is offered twice.
            foreach (var item in progress.completed)
            {
                int episodeId = item.Key;
                MapEpisodeContext mapEpisodeContext = _mapEpisodeContextList.Find(x => x.assetItem.UId == episodeId);

                if (mapEpisodeContext == null)
                {
                    continue;
                }

                _mapEpisodeContextList.Remove(mapEpisodeContext);
                LoadEpisode(mapEpisodeContext.assetItem);
            }

            // Queues an information popup and subscribes OpenAirportPoup. When the state returns
            // to None, the select-new-episode popup follows.
            if (PlayerProgressManager.Instance.progress.needShowSelectNewEpisode)
            {
                InformationMessagePopUp.MessageType = InformationMessagePopUp.MessageTypes.EpisodeCompleted;
                PostponedPopUpManager.PopUpItem popUp = new PostponedPopUpManager.PopUpItem(EPopUpPriority.InformationMessage);

                popUp.SetCondition(() =>
                {
                    return !MagicBakery.StateManager.Instance.isOpeningState;
                });
                popUp.SetAction(() =>
                {
                    MagicBakery.StateManager.Instance.ChangeState(MagicBakery.StateType.InformationMessage);
                });

                MagicBakery.StateManager.Instance.PostponedPopUp.Add(popUp);
                MagicBakery.StateController.OnStateChanged += OpenAirportPoup;
            }

            UpdateInfoPoints();

            // Starts at Count-2, so the last list entry keeps its position. Every other episode is
            // placed at y equal to its index times its own height and moved to last sibling.
            // Because the loop runs downward, index 0 ends up last in the hierarchy. The number
            // after the first '_' in EpisodeId is compared with the last level result's episode. A
            // failed parse leaves 0, and an id with no '_' throws on sa[1].
            for (int i = _mapEpisodes.Count - 2; i >= 0; i--)
            {
                _mapEpisodes[i].Rect.anchoredPosition3D = new Vector3(_mapEpisodes[i].Rect.anchoredPosition3D.x,
                    i * _mapEpisodes[i].Rect.rect.height, 0);
                _mapEpisodes[i].Rect.SetAsLastSibling();
                int episodeIndex;
                string[] sa = _mapEpisodes[i].EpisodeId.Split('_');
                int.TryParse(sa[1], out episodeIndex);

                if (episodeIndex != PlayerProgressManager.Instance.progress.lastLevelResult.epNum)
                {
                    _mapEpisodes[i].ActivateEpisode(false);
                }
            }
        }

        /// <summary>
        /// Runs on every state change until the state is None. It then unsubscribes, drops all
        /// queued popups, and queues only the select-new-episode popup.
        /// </summary>
        private void OpenAirportPoup(MagicBakery.StateType statetype)
        {
            if (statetype == MagicBakery.StateType.None)
            {
                MagicBakery.StateController.OnStateChanged -= OpenAirportPoup;
                PostponedPopUpManager.PopUpItem popUp = new PostponedPopUpManager.PopUpItem(EPopUpPriority.SelectNewEpisode);

                popUp.SetCondition(() =>
                {
                    return !MagicBakery.StateManager.Instance.isOpeningState;
                });
                popUp.SetAction(() =>
                {
                    MagicBakery.StateManager.Instance.ChangeState(MagicBakery.StateType.SelectNewEpisode);
                });
                 
                MagicBakery.StateManager.Instance.PostponedPopUp.Clear();
                MagicBakery.StateManager.Instance.PostponedPopUp.Add(popUp);
            }
        }

        /// <summary>
        /// Spawns the episode from the pool by asset id under the content, normalizes its
        /// transform, attaches a caption, and appends it to _mapEpisodes. With loadByDialog, the
        /// episode is also recorded in progress as the last opened one, and the map scrolls to it
        /// and animates the icon into it. A null spawn logs an error and changes nothing more.
        /// </summary>
        public void LoadEpisode(AssetItem assetItem, bool loadByDialog = false, bool starChestWinCheck = true)
        {
            // Removes every context for this asset, so the same episode is not offered again after
            // it is spawned.
            _mapEpisodeContextList.RemoveAll(x => x.assetItem == assetItem);

            MapEpisode episode = DynamicMultyPool.Instance.Spawn<MapEpisode>(assetItem.Id, _content.transform);

            if (episode == null)
            {
                DebugLogger.E($"Can't find mapEpisode {assetItem.EpisodeName} in pool");
                return;
            }

            // Keeps the pooled x and y, but zeroes z, rotation and scale so pooled leftovers do
            // not carry over.
            Vector3 tr = episode.transform.localPosition;
            episode.transform.localPosition = new Vector3(tr.x, tr.y, 0);
            episode.transform.localEulerAngles = Vector3.zero;
            episode.transform.localScale = Vector3.one;

            // Reuses a caption already inside the pooled episode, and instantiates the prefab only
            // when there is none.
            MapEpisodeCaption mapEpisodeContext = episode.GetComponentInChildren<MapEpisodeCaption>(true);

            if (mapEpisodeContext)
            {
                episode.AddPanelCaption(mapEpisodeContext.gameObject, assetItem.EpisodeName);
            }
            else
            {
                GameObject tmp = Instantiate(mapEpisodeCaptionPref);
                episode.AddPanelCaption(tmp, assetItem.EpisodeName);

            }
            
            // Takes the sibling index of the current last list entry, which pushes that entry one
            // place after the new episode in the hierarchy.
            episode.transform.SetSiblingIndex(_mapEpisodes[_mapEpisodes.Count - 1].transform.GetSiblingIndex());
            _mapEpisodes.Add(episode);
            OnAddedNewEpisode?.Invoke();
            episode.ActivateEpisode(true);

            if (loadByDialog)
            {
                PlayerProgress progress = PlayerProgressManager.Instance.progress;
                var episodeSaveData = new EpisodeSaveData();
                episodeSaveData.levelCount = episode.LevelCount;
                progress.completed.Add(episode.episodeNumber, episodeSaveData);
                progress.lastOpenedEpisodeNumber = episode.episodeNumber;
                // A level of -1 marks a brand-new episode. InitializePlayerIcon then flies the
                // icon from the last level of the previous entry.
                _episodeToPlacePlayerIcon = _mapEpisodes.Count - 1;
                _levelToPlacePlayerIcon = -1;
                // The new episode is the last entry in _mapEpisodes.
                InitializeEpisodePoints(_mapEpisodes.Count - 1);
                AnalyticService.LocationOpen(assetItem.EpisodeName);
            }

            InitializeEpisode(_mapEpisodes.Count - 1);

            if (loadByDialog)
            {
                // Gives the light to level 0 of the new episode and scrolls to that episode's
                // first level before the icon animation starts.
                _mapEpisodes[_mapEpisodes.Count - 1].AddPointLight(0, _light);
                SetContentPosition(_mapEpisodes.Count - 1);
                MapInitialized(starChestWinCheck);
                InitializePlayerIcon();
            }

            // Spawned episodes get 1080x3840 times the scale rate. This runs last, after points
            // and the icon are set up.
            UpdateEpisodeSize(episode.transform, new Vector2(1080, 3840));
        }

        /// <summary>
        /// The canvas width divided by 1080: 1080 gives 1.0, and 720 gives about 0.667. Every
        /// episode size and scroll offset is multiplied by this value.
        /// </summary>
        public float EpisodeWidthScaleRate
        {
            get
            {
                return _canvasUIRectTransform.sizeDelta.x / 1080f;
            }
        }

        private IEnumerator InitializeMap()
        {
            // Waits until the end of the first frame after Start, so the episodes spawned in
            // LoadMap are in the content before its child count is read.
            yield return new WaitForEndOfFrame();

            var completed = PlayerProgressManager.Instance.progress.completed;
            // Uses the last completed entry, capped at the last list index. With 3 completed and 5
            // episodes this gives 2; with 7 completed and 5 episodes it gives 4.
            _episodeToPlacePlayerIcon = completed.Count - 1 < _mapEpisodes.Count
                ? completed.Count - 1
                : _mapEpisodes.Count - 1;

            // With n = childCount - 1, contentSize is 3840·n minus spacing/2·n, and _oneHalfSize
            // is half of contentSize/n. For n = 3 and spacing 100: contentSize is 11370,
            // _oneHalfSize is 1895, and the raycast height is 3790 - 100 = 3690.
            var countEpisode = _content.transform.childCount - 1;
            var contentSize = 3840 * countEpisode - _spacing / 2 * countEpisode;
            _oneHalfSize = contentSize / countEpisode / 2;
            _episodeRaycastSize = new Vector2(0, _oneHalfSize * 2 - _spacing);

            List<LevelItem> levelItem = completed[_mapEpisodes[_episodeToPlacePlayerIcon].episodeNumber].levelItemList;
            // A partly played episode targets the next unplayed level, whose index equals the
            // count played: 4 of 10 gives 4. A finished episode targets its last index: 10 of 10
            // gives 9.
            _levelToPlacePlayerIcon = levelItem.Count < _mapEpisodes[_episodeToPlacePlayerIcon].LevelCount
                ? levelItem.Count //Progress
                : levelItem.Count - 1; //Index

            // The icon and light must exist before positioning, because InitializePlayerIcon and
            // episode deactivation use them.
            CreateMapUniqueInstances();
            SetContentPosition(_episodeToPlacePlayerIcon, _levelToPlacePlayerIcon);
            MapInitialized(true);
            InitializePlayerIcon();

            // The map-enter sound plays only when the previous scene was Game.
            if (LoaderScene.Instance.PreviousSceneName.Equals("Game"))
            {
                SoundManager.Instance.PlaySfxSound("map_enter");
            }

            CompleteLevelPopUpClosed();
        }

        public void JumpToCurrentLevel()
        {
            SetContentPosition(_episodeToPlacePlayerIcon, _levelToPlacePlayerIcon);
        }

        /// <summary>
        /// An episode's Initialize runs once, but its points are rebuilt on every call so they
        /// reflect the current progress.
        /// </summary>
        private void InitializeEpisode(int i)
        {
            if (!_mapEpisodes[i].IsInitialized)
            {
                _mapEpisodes[i].Initialize(_episodeRaycastSize);
            }

            InitializeEpisodePoints(i);
        }

        private void InitializeEpisodePoints(int episodeIndex)
        {
            MapEpisode episode = _mapEpisodes[episodeIndex];

            List<LevelItem> levels = PlayerProgressManager.Instance.GetEpisodeProgress(episode.episodeNumber);
            episode.InitializeEpisodePoints(levels, episode.episodeNumber);
        }

        /// <summary>
        /// Extends the active window when scrolling reaches an edge. Going up, a crossing in the
        /// episode just below the top activates the next one above, if one exists. Going down, a
        /// crossing in the bottom episode activates the one below, if the bottom is above 0. For
        /// example, a window of 2..4 with an upward crossing in 3 becomes 2..5.
        /// </summary>
        private void OnEpisodeViewPointCross(bool isUp, int currentEpisode)
        {
            if (isUp)
            {
                if (currentEpisode == _currentTopEpisode - 1 && _currentTopEpisode + 1 < _mapEpisodes.Count)
                {
                    _currentTopEpisode++;
                    _mapEpisodes[_currentTopEpisode].ActivateEpisode(true);
                    _mapEpisodes[_currentTopEpisode].SetPointStars();
                    InitializeEpisode(_currentTopEpisode);
                }
            }
            else
            {
                if (currentEpisode == _currentBottomEpisode && _currentBottomEpisode - 1 >= 0)
                {
                    _currentBottomEpisode--;
                    _mapEpisodes[_currentBottomEpisode].ActivateEpisode(true);
                    _mapEpisodes[_currentBottomEpisode].SetPointStars();
                    InitializeEpisode(_currentBottomEpisode);
                }
            }
        }
        /// <summary>
        /// Shrinks the window at the far edge. Going up, a crossing in bottom+1 retires the bottom
        /// episode. Going down, a crossing in top-2 retires the top one. For example, a window of
        /// 2..5 with a downward crossing in 3 becomes 2..4. A retired episode loses its points and
        /// is deactivated, and the light is hidden if it held the icon target.
        /// </summary>
        public void OnEpisodeViewLostPointCrossed(bool isUp, int currentEpisode)
        {
            if (isUp)
            {
                if (currentEpisode == _currentBottomEpisode + 1)
                {
                    _mapEpisodes[_currentBottomEpisode].DespawnPoints(0);
                    _mapEpisodes[_currentBottomEpisode].ActivateEpisode(false);

                    if ((_currentBottomEpisode == _episodeToPlacePlayerIcon) && (_light != null))
                    {
                        _light.SetActive(false);
                    }

                    _currentBottomEpisode++;
                }
            }
            else
            {
                if (currentEpisode == _currentTopEpisode - 2 && _currentTopEpisode < _mapEpisodes.Count)
                {
                    _mapEpisodes[_currentTopEpisode].DespawnPoints(0);
                    _mapEpisodes[_currentTopEpisode].ActivateEpisode(false);

                    if ((_currentTopEpisode == _episodeToPlacePlayerIcon) && (_light != null))
                    {
                        _light.SetActive(false);
                    }

                    _currentTopEpisode--;
                }
            }
        }

        private void CreateMapUniqueInstances()
        {
            // The icon is spawned under the target episode, scaled by 2, and hidden until
            // PlayerIcon.Initialize places it. The light is spawned under this controller until
            // AddPointLight receives it.
            var go = MapPools.Instance.playerIconPool.FastSpawn(Vector3.zero, Quaternion.identity, _mapEpisodes[_episodeToPlacePlayerIcon].transform);

            if (go != null)
            {
                go.transform.localScale = new Vector3(2, 2, 2);
                go.SetActive(false);
                _playerIcon = go.GetComponent<PlayerIcon>();
            }

            _light = MapPools.Instance.lightPool.FastSpawn(new Vector3(0, -2000, 0), Quaternion.identity, transform);
        }

        /// <summary>
        /// Saves progress and then re-enables interaction. AnimateActionsOnMap calls this as its
        /// final step.
        /// </summary>
        private void SaveCurrentLevel(string episodeName, string levelName, string currentLayer)
        {
            SaveLevel(episodeName, levelName, currentLayer);
            InteractionLocker.EnableInteraction();
        }

        private void OnPointerClicked(string episodeName, string levelName, string currentLayer)
        {
            SaveLevel(episodeName, levelName, currentLayer);
        }

        private void SaveLevel(string episodeName, string levelName, string currentLayer)
        {
            SaveAndClearPlayerProgress();
        }

        /// <summary>
        /// If no state is open, the coroutine starts at once. Otherwise WaitForAllPopupsClose waits
        /// for the state to return to None.
        /// </summary>
        private void CompleteLevelPopUpClosed()
        {
            if ((MagicBakery.StateManager.Instance.CurrentState == MagicBakery.StateType.None))
            {
                StartCoroutine(CompleteLevelPopUpCloseCoroutine());
            }
            else
            {
                MagicBakery.StateController.OnStateChanged += WaitForAllPopupsClose;
            }
        }

        private void WaitForAllPopupsClose(MagicBakery.StateType type)
        {
            if (type == MagicBakery.StateType.None)
            {
                // Unsubscribes first, so the coroutine starts only once.
                MagicBakery.StateController.OnStateChanged -= WaitForAllPopupsClose;
                StartCoroutine(CompleteLevelPopUpCloseCoroutine());
            }
        }

        private IEnumerator CompleteLevelPopUpCloseCoroutine()
        {
            yield break;
        }

        private void SaveAndClearPlayerProgress()
        {
            // The last level result is recorded only when its episode number is above 0.
            // SetStateLevel runs in every case.
            if (_progress.lastLevelResult.epNum > 0)
            {
                PlayerProgressManager.Instance.CompleteLevel(_progress.lastLevelResult.epNum, _progress.lastLevelResult.level,
                    _progress.lastLevelResult.score);
            }

            PlayerProgressManager.Instance.SetStateLevel();
        }

        /// <summary>
        /// Rebuilds the active window around the episode before jumping. int.MaxValue lets every
        /// newly activated episode in the window be initialized.
        /// </summary>
        public void SetContentPosition(int episode, int level = 0)
        {
            PrepareContentPosition(episode, int.MaxValue);
            JumpToLevel(episode, level);
        }

        void MoveToLevel(int episode, int level, Action onEndMoving)
        {
        }

        /// <summary>
        /// Computes a content y that brings the level point into view. Episode 0 uses its half
        /// size, the point's y and half the canvas height. A later episode subtracts the first
        /// episode's half size, then 3840 minus spacing for each episode in between, then the
        /// point's y plus 960 minus the spacing times the episode index. The result is scaled by
        /// the width rate and clamped between the slide menu's scaled minimum and 0. The SlideMenu
        /// is looked up once and then cached.
        /// </summary>
        private void JumpToLevel(int episode, int level)
        {
            _slideMenu = _slideMenu ?? FindObjectOfType<SlideMenu>();
            float point = 0;
            float levelPointY = _mapEpisodes[episode].GetLevelPointAnchoredPosition(level).y;

            if (episode == 0)
            {
                point = -(ConstMap.HALF_SIZE_EPISODE + levelPointY - _canvasUIRectTransform.sizeDelta.y / 2);
            }
            else
            {
                point = -(ConstMap.HALF_SIZE_EPISODE - _spacing) - (3840 - _spacing) * (episode - 1) -
                        (levelPointY + 960 - _spacing * episode);
            }

            var yLimit = _slideMenu.MinForYInertia *EpisodeWidthScaleRate;
            point *= EpisodeWidthScaleRate;
            _contentRectTransform.anchoredPosition3D = new Vector3(0, Mathf.Clamp(point, yLimit, 0), 0);
        }

        /// <summary>
        /// Deactivates episodes of the old window that lie more than one index away from the new
        /// episode. The new window is the episode plus or minus one, clamped to the list: episode 0
        /// of 5 gives 0..1, episode 4 gives 3..4, and episode 2 gives 1..3. Only inactive episodes
        /// are activated, and of those only indexes up to canInitToEpisode are initialized.
        /// </summary>
        private void PrepareContentPosition(int episode, int canInitToEpisode)
        {
            if (_currentBottomEpisode != -1)
            {
                for (int i = _currentBottomEpisode; i <= _currentTopEpisode; i++)
                {
                    if (i > episode + 1 || i < episode - 1)
                    {
                        _mapEpisodes[i].DespawnPoints(0);
                        _mapEpisodes[i].ActivateEpisode(false);
                    }
                }
            }

            _currentBottomEpisode = episode == 0 //Max 0
                ? 0
                : episode - 1;
            _currentTopEpisode = episode == _mapEpisodes.Count - 1 //Max last episode
                ? _mapEpisodes.Count - 1
                : episode + 1;

            for (int i = _currentBottomEpisode; i <= _currentTopEpisode; i++)
            {
                if (!_mapEpisodes[i].IsActiveContent())
                {
                    _mapEpisodes[i].ActivateEpisode(true);

                    if (i <= canInitToEpisode)
                    {
                        InitializeEpisode(i);
                    }
                }
            }
        }

        private void OnLoadingScene()
        {
            // A pending select-new-episode handler must not fire after the scene starts loading.
            MagicBakery.StateController.OnStateChanged -= OpenAirportPoup;

            DespawnMapElements(0);
        }

        /// <summary>
        /// The icon and light go back to their pools only if those pools exist. The power-up reward
        /// is always despawned without delay, while episodes use the given delay. Clearing the list
        /// resets all episode indexes.
        /// </summary>
        void DespawnMapElements(float delay)
        {
            if (_playerIcon != null && MapPools.Instance.playerIconPool != null)
            {
                MapPools.Instance.playerIconPool.FastDespawn(_playerIcon.gameObject, delay);
                _playerIcon = null;
            }

            if (_light != null && MapPools.Instance.lightPool != null)
            {
                MapPools.Instance.lightPool.FastDespawn(_light, delay);
                _light = null;
            }

            if (_powerUpRew != null)
            {
                MapPools.Instance.powerUpPool.FastDespawn(_powerUpRew, 0);
                _powerUpRew = null;
            }

            for (int i = 0; i < _mapEpisodes.Count; i++)
            {
                DynamicMultyPool.Instance.Despawn(_mapEpisodes[i], delay);
            }

            _mapEpisodes.Clear();
        }

        /// <summary>
        /// Chooses between three placements. On a first run from the Welcome scene at level 0, the
        /// icon sits on the first point of episode 0. If a target level is known and no new level
        /// was passed, the icon snaps to the target, which starts to shine. Otherwise the icon
        /// starts one level back and animates forward. For example, a target of (2,5) starts at
        /// episode 2, level 4. A target of (3,-1) starts at the last level of list entry 2, and the
        /// target level becomes 0.
        /// </summary>
        private void InitializePlayerIcon()
        {
            if (_playerIcon != null)
            {
                if ((PlayerProgressManager.Instance.progress.currentLevel == 0) &&
                    LoaderScene.Instance.PreviousSceneName.Equals("Welcome"))
                {
                    Vector3 position = _mapEpisodes[0].GetLevelPointIconPosition(0);
                    _playerIcon.Initialize(position);
                }
                else if ((_levelToPlacePlayerIcon >= 0) && !PlayerProgressManager.Instance.IsPassedNewLevel())
                {
                    _playerIcon.Initialize(_mapEpisodes[_episodeToPlacePlayerIcon].GetLevelPointIconPosition(_levelToPlacePlayerIcon));
                    _mapEpisodes[_episodeToPlacePlayerIcon].SetPointShine(_levelToPlacePlayerIcon);
                }
                else
                {
                    int episode = _episodeToPlacePlayerIcon;
                    int level = _levelToPlacePlayerIcon - 1;
                    bool isNewEpisode = false;

                    if (_levelToPlacePlayerIcon < 0)
                    {
                        level = 0;
                        _levelToPlacePlayerIcon = 0;

                        isNewEpisode = true;
                        episode = _episodeToPlacePlayerIcon - 1;
                        level = PlayerProgressManager.Instance.GetLevelCountByEpisode(_mapEpisodes[episode].episodeNumber) - 1;
                    }

                    _playerIcon.Initialize(_mapEpisodes[episode].GetLevelPointIconPosition(level));

                    // Stops any earlier animation, so two coroutines never move the same icon.
                    if (_iconAnimationCoro != null)
                    {
                        StopCoroutine(_iconAnimationCoro);
                    }

                    _iconAnimationCoro = AnimatePlayerIcon(episode, level, isNewEpisode); ;
                    StartCoroutine(_iconAnimationCoro);
                }
            }
        }

        /// <summary>
        /// Runs a fixed timeline of about 3.95 seconds: 0.2 s, then the start point is marked
        /// ended; 1.2 s, then the icon moves; 0.55 s, then the target is revealed; 1.0 s, then the
        /// target opens and scrolling unlocks; 1.0 s, then the target shines. Map scrolling is
        /// locked between OnStartLockMapScroll and OnEndLockMapScroll.
        /// </summary>
        private IEnumerator AnimatePlayerIcon(int episode, int level, bool isNewEpisode)
        {
            IsPlayerIconFly = true;

            MapEpisode episodeIconPlace = _mapEpisodes[_episodeToPlacePlayerIcon];
            OnStartLockMapScroll();
            yield return new WaitForSeconds(0.2f);
            _mapEpisodes[episode].SetPointEnded(level);
            yield return new WaitForSeconds(1.2f);
            // Reparents the icon under the last list entry before the move. MoveToNextPoint is
            // started here but not awaited.
            _playerIcon.ChangeParentEpisode(_mapEpisodes[_mapEpisodes.Count - 1].transform);
            StartCoroutine(_playerIcon.MoveToNextPoint(episodeIconPlace.GetLevelPointIconPosition(_levelToPlacePlayerIcon), true));
            yield return new WaitForSeconds(0.55f);
            episodeIconPlace.SetPointReveal(_levelToPlacePlayerIcon);
            yield return new WaitForSeconds(1.0f);
            episodeIconPlace.SetSprite(_levelToPlacePlayerIcon, PointController.EState.Opened);
            OnEndLockMapScroll();
            yield return new WaitForSeconds(1.0f);
            episodeIconPlace.SetPointShine(_levelToPlacePlayerIcon);

            // After flying into a new episode, the level start runs with the passed-new-level
            // check enabled.
            if (isNewEpisode)
            {
                StartSelectedLevel(true);
            }
            IsPlayerIconFly = false;
        }

        /// <summary>
        /// Reads the layer before waiting, advances the level cursor and the icon target together,
        /// and waits for the icon to finish moving. It then gives the light to the new point and
        /// saves.
        /// </summary>
        private IEnumerator AnimateActionsOnMap()
        {
            int layer = PlayerProgressManager.Instance.GetCurrentLayer();
            yield return new WaitForSeconds(1.0f);

            _levelNum++;
            _levelToPlacePlayerIcon++;

            yield return new WaitForSeconds(0.3f);
            yield return StartCoroutine(_playerIcon.MoveToNextPoint(_mapEpisodes[_episodeNum].GetLevelPointIconPosition(_levelNum), true));
            _mapEpisodes[_episodeNum].AddPointLight(_levelNum, _light);
            yield return new WaitForSeconds(0.3f);
            SaveCurrentLevel(_mapEpisodes[_episodeNum].EpisodeId, _levelNum.ToString(), layer.ToString());
        }
        public void AnimateAndStart()
        {            
           StartCoroutine(AnimateFirstPointAndStartGame());
        }

        /// <summary>
        /// Reveals the first point of the first episode and scrolls to the current icon target.
        /// After 3 seconds it re-enables interaction and starts the level, skipping the
        /// passed-new-level check and loading the game at once.
        /// </summary>
        public IEnumerator AnimateFirstPointAndStartGame()
        {
            _mapEpisodes[0].SetPointReveal(0);
            Instance.JumpToCurrentLevel();
            yield return new WaitForSeconds(3.0f);
            InteractionLocker.EnableInteraction();
            StartSelectedLevel(false, true);
        }

        /// <summary>
        /// Returns a new list holding at most the first two remaining contexts, so it may hold 0, 1
        /// or 2 entries.
        /// </summary>
        public List<MapEpisodeContext> GetEpisodeContextList()
        {
            List<MapEpisodeContext> list = new List<MapEpisodeContext>();

            for (int i = 0, minLength = Mathf.Min(_mapEpisodeContextList.Count, 2); i < minLength; i++)
            {
                list.Add(_mapEpisodeContextList[i]);
            }

            return list;
        }

        /// <summary>
        /// Returns the controller's own list, so any changes a caller makes affect later spawning
        /// and offers.
        /// </summary>
        public List<MapEpisodeContext> GetRawEpisodeContextList()
        {
            return _mapEpisodeContextList;
        }

        public void UpdateInfoPoints()
        {
            foreach (MapEpisode me in _mapEpisodes)
            {
                // Only info point controllers that are already initialized get their tags
                // refreshed.
                if (me.InfoPointController.IsInit)
                {
                    me.InfoPointController.UpdateTags();
                }
            }
        }

        /// <summary>
        /// Matches the episode's EpisodeIndex, not its list position, and returns null when none
        /// matches.
        /// </summary>
        public MapEpisode GetEpisode(int index)
        {
            foreach (MapEpisode me in _mapEpisodes)
            {
                if (me.EpisodeIndex == index)
                {
                    return me;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the list position, or -1 with a warning when no EpisodeId matches.
        /// </summary>
        public int GetEpisodeIndexByName(string name)
        {
            for (int i = 0; i < _mapEpisodes.Count; i++)
            {
                if (_mapEpisodes[i].EpisodeId == name)
                {
                    return i;
                }
            }
            DebugLogger.W("Can't find Episode index by name");

            return -1;
        }

        public void OnClickTest()
        {
            MagicBakery.StateManager.Instance.ChangeState(MagicBakery.StateType.Bank);
        }

        public void SetPointIndexesAfterTutorial()
        {
            _levelNum = 0;
            _levelToPlacePlayerIcon = 0;
        }

        /// <summary>
        /// Two checks come first: with the check enabled and no new level passed, the selection is
        /// reset and nothing starts; with zero lives and no unlimited-lives timer, the
        /// no-more-lives window opens instead. The level index is the last added episode's last
        /// passed index plus 1. With an offset of 20 and last passed level 4, the index is 5, the
        /// session id is 25, and levelNumber is 26. A finished episode opens episode selection only
        /// when currentLevel has reached the game's level count.
        /// </summary>
        public void StartSelectedLevel(bool useCheckIsPassedNewLevel = true, bool loadGameImmediately = false, bool usePostponedManager = true)
        {
            PlayerProgressManager playerProgressManager = PlayerProgressManager.Instance;
            PlayerProgress progress = playerProgressManager.progress;

            if (useCheckIsPassedNewLevel && !PlayerProgressManager.Instance.IsPassedNewLevel())
            {
                playerProgressManager.ResetSelectedLevel();
                return;
            }

            if (PlayerProgressManager.Instance.progress.lifesCount == 0 && !UnlimitedLivesTimer.Instance.IsLive)
            {
                CSClanManager.Instance.OpenWindowNoMoreLives();
                return;
            }

            PointController.isPointClickOnMap = true;
            EpisodeSaveData episodeSaveData = playerProgressManager.LastAddedEpisodeSaveData;

            int currentLevelIndex = episodeSaveData.LastPassedLevelIndex + 1;
            progress.lastLevelResult.selectedEpisodeName =
                GetCurrentLevelEpisodeName(progress.currentLevel);

            if (!episodeSaveData.IsEpisodePassed)
            {
                progress.lastLevelResult.selectedLevel = currentLevelIndex;
                progress.selectedEpisodeNumber = playerProgressManager.LastAddedEpisodeIndex;
                MatchManager.Instance.ResetLevel(true);

                int offset = playerProgressManager.GetEpisodeLevelCountOffset(playerProgressManager.LastAddedEpisodeIndex);
                int currentSessionLevelId = offset + currentLevelIndex;
                progress.levelNumber = offset + currentLevelIndex + 1;
                MatchManager.mathc2StartConfig = "Episode_1_" + currentSessionLevelId;

                // During a tutorial, progress is updated but no level start is opened.
                if (!TutorialMetaGame.IsAnyTutorialActive)
                {

                    if (loadGameImmediately)
                    {
                        LoaderScene.Instance.LoadGame();
                    }
                    else if (usePostponedManager)
                    {
                        var popUp = new PostponedPopUpManager.PopUpItem(EPopUpPriority.LevelStart);

                        // The queued level start waits until no state is open, no tutorial is
                        // active, and the wheel of fortune is idle.
                        popUp.SetCondition(() =>
                        {
                            return
                            MagicBakery.StateManager.Instance.CurrentState == MagicBakery.StateType.None
                            && TutorialMetaGame.IsNotActive && !WheelOfFortuneController.WheelIsProcessing;
                        });

                        popUp.SetAction(() =>
                        {
                            MagicBakery.StateManager.Instance.ChangeState(MagicBakery.StateType.LevelStart);
                        });

                        MagicBakery.StateManager.Instance.PostponedPopUp.Add(popUp);
                    }
                    else if (!WheelOfFortuneController.WheelIsProcessing)
                    {
                        MagicBakery.StateManager.Instance.ChangeState(MagicBakery.StateType.LevelStart);
                    }
                }
            }
            else if (playerProgressManager.progress.currentLevel >= GameManager.Instance.generalSettings.LevelsCountInGame)
            {
                MagicBakery.StateManager.Instance.ChangeState(MagicBakery.StateType.SelectNewEpisode);
            }
        }

        /// <summary>
        /// Returns an empty string and logs an error when levelNumber is past the total level count
        /// of all listed episodes.
        /// </summary>
        public string GetCurrentLevelEpisodeName(int levelNumber)
        {
            foreach (MapEpisode me in _mapEpisodes)
            {
                // Subtracts each episode's level count in list order. The first episode that takes
                // the running total below 0 holds the level, so 0-based level 10 with episodes of 10
                // levels falls in the second episode.
                levelNumber -= me.LevelCount;

                if (levelNumber < 0)
                {
                    return Game.GetEpisodeNameById(me.episodeNumber);
                }
            }

            DebugLogger.E("Episode not found!");
            return string.Empty;
        }

        public bool CanStartLastLevelOfEpisode
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Pairs an asset item with its display name. Reading Name with the parameterless
        /// constructor and no assetItem set throws a NullReferenceException.
        /// </summary>
        public class MapEpisodeContext
        {
            public AssetItem assetItem;
            public string Name { get { return assetItem.EpisodeName; } }

            public MapEpisodeContext()
            {
            }

            public MapEpisodeContext(AssetItem assetItem)
            {
                this.assetItem = assetItem;
            }
        }
    }
}
