/*
 * Turns taps on map information points into a queued pop-up and records each newly opened point in
 * player progress. On Awake it gathers every child InformationPoint, gives each an index and a
 * back-link to this controller, and keys them by GameObject instance ID so Update can map a 2D
 * physics hit to a point. Pending points sit in a static queue that is shared by every controller
 * and kept across scene loads. Start and each scene load refill that queue from progress and
 * register a postponed pop-up, and ShowInfoPoint adds the tapped point. DiscoverInfoPoint runs
 * when the pop-up reports a point opened; it saves progress and refreshes all tags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelreVex.MagicBakery;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class InfoPointController : MonoBehaviour
{
    [SerializeField] private GameObject _imgDimmer;
    [SerializeField] private TelreVex.Map.MapEpisode _mapEpisode;

    /// <summary>
    /// Raised after each ShowInfoPoint call, whether the call came from a map tap or from a tag
    /// button.
    /// </summary>
    public static event Action OnInfoPointClick;

    public static InformationPoint SelectedInformationPoint { get; private set; }

    /// <summary>
    /// Point under the pointer at press time, kept until release so the tap can be confirmed, then
    /// cleared.
    /// </summary>
    private InformationPoint _hitPoint;
    /// <summary>
    /// Screen position at press, compared on release to tell a tap from a drag.
    /// </summary>
    private Vector3 _mousePos;

    /// <summary>
    /// Static, so it outlives this component and scene loads and is shared by every controller; the
    /// pop-up is handed this same queue instance, so changes made through either reference are seen
    /// by both.
    /// </summary>
    private static Queue<InformationPoint> InfoPointsToShow { get; set; } = new Queue<InformationPoint>();

    public List<InformationPoint> InfoPointList { get; private set; }
    /// <summary>
    /// Keyed by the point GameObject's instance ID, which matches what Update reads from the hit
    /// collider.
    /// </summary>
    public Dictionary<int, InformationPoint> InfoPointsDict { get; private set; }

    private IPostcardChestModel PostcardModel => PostcardChestModel.Instance;

    /// <summary>
    /// An anchored x below this puts the pop-up character on the left: 300 gives Left, while 540 or
    /// more gives Right.
    /// </summary>
    private const float ANCHORED_POSITION_MIDDLE = 540f;

    public TelreVex.Map.MapEpisode MapEpisode
    {
        get { return _mapEpisode; }
    }

    public bool IsInit { get; private set; }

    #region API

    /// <summary>
    /// Points are built and tags set here, before Start runs, so Start finds a filled list and
    /// dictionary.
    /// </summary>
    private void Awake()
    {
        InformationPointPopUp.OnInfoPointOpened += DiscoverInfoPoint;
        SceneManager.sceneLoaded += OnSceneLoadedCallback;
        ClientProgressHelper.OnNewProgressInit += OnNewProgressInit;
        InitInfoPoints();
        UpdateTags();
        IsInit = true;
    }

    private void OnDestroy()
    {
        // Also clears the static queue, so points queued here are dropped when this controller
        // goes away.
        DeInitInfoPoints();
        InformationPointPopUp.OnInfoPointOpened -= DiscoverInfoPoint;
        SceneManager.sceneLoaded -= OnSceneLoadedCallback;
        ClientProgressHelper.OnNewProgressInit -= OnNewProgressInit;
    }

    private void OnNewProgressInit()
    {
    }

    private void Start()
    {
        // Queue first, then register, because the registration returns early if nothing was
        // queued.
        FindDiscoveredInfoPoints();
        RegisterShowDiscoveredInfoPoints();
    }

    private void Update()
    {
        // A press or release over a MainMenu-layer element is ignored entirely, including the
        // release of a tap that began on the map; _hitPoint then stays set until a later release.
        if (IsRaycastUI())
        {
            return;
        }

        // No taps are handled while a point is selected or while the state manager is opening a
        // state.
        if (SelectedInformationPoint != null || StateManager.Instance.isOpeningState)
        {
            return;
        }

        // A release opens the point only if the pointer moved less than 10 pixels since the press;
        // a press at (100,200) and a release at (106,208) are exactly 10 apart, so nothing opens.
        // _hitPoint is cleared either way.
        if (Input.GetMouseButtonUp(0) && _hitPoint != null)
        {
            var deltaDistCanceled = Mathf.Abs((Input.mousePosition - _mousePos).magnitude);
            if (deltaDistCanceled < 10)
            {
                ShowInfoPoint(_hitPoint);
            }

            _hitPoint = null;

        } else if (Input.GetMouseButtonDown(0) && _hitPoint == null)
        {
            // Casts from the x/y of the camera ray. Only a collider on the same GameObject as an
            // InformationPoint matches a dictionary key.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(new Vector2(ray.origin.x, ray.origin.y), new Vector2(ray.direction.x, ray.direction.y));

            if (hit.collider != null)
            {
                var hitId = hit.collider.gameObject.GetInstanceID();
                if (InfoPointsDict.ContainsKey(hitId))
                {
                    _hitPoint = InfoPointsDict[hitId];
                    _mousePos = Input.mousePosition;
                }
            }
        }
    }

    /// <summary>
    /// True only when the topmost UI hit under the pointer is on the MainMenu layer; other UI
    /// elements do not block map taps.
    /// </summary>
    private bool IsRaycastUI()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = Input.mousePosition;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);

        if (results.Count > 0)
        {
            RaycastResult result = results[0];
            if (result.gameObject.layer == LayerMask.NameToLayer("MainMenu"))
            {
                return true;
            }
        }

        return false;
    }

    #endregion

    #region General

    /// <summary>
    /// The index i follows GetComponentsInChildren order and becomes part of each point's Id. Two
    /// InformationPoint components on one GameObject would share a key, and Add would throw.
    /// </summary>
    private void InitInfoPoints()
    {
        InfoPointList = new List<InformationPoint>();
        InfoPointsDict = new Dictionary<int, InformationPoint>();

        InformationPoint[] infoPointList = GetComponentsInChildren<InformationPoint>();

        for (var i = 0; i < infoPointList.Length; i++)
        {
            InformationPoint infoPoint = infoPointList[i];
            // Sets the back-link before anything reads IsActive, which needs
            // Controller.MapEpisode.
            infoPoint.Init(this, i);
            InfoPointList.Add(infoPoint);
            InfoPointsDict.Add(infoPoint.gameObject.GetInstanceID(), infoPoint);
        }
    }

    private void DeInitInfoPoints()
    {
        InfoPointList.Clear();
        InfoPointsToShow.Clear();

        if (InfoPointsDict != null)
        {
            InfoPointsDict.Clear();
        }
    }

    #endregion

    /// <summary>
    /// Each tag shows Discovered when IsDiscovered is true; otherwise it shows Opened or Locked,
    /// depending on IsActive.
    /// </summary>
    public void UpdateTags()
    {
        foreach (InformationPoint point in InfoPointList)
        {
           point.UpdateTag(point.IsDiscovered);
        }
    }

    /// <summary>
    /// Tap analytics are sent for every point, open analytics only for active ones. The tag is
    /// reset to Opened or Locked and then highlighted. The point is queued at most once, and a new
    /// pop-up item is added on every call.
    /// </summary>
    public void ShowInfoPoint(InformationPoint infoPoint)
    {
        SendTapAnalytic(infoPoint);

        if (infoPoint.IsActive)
        {
            SendOpenAnalytic(infoPoint);
        }

        infoPoint.UpdateTag(false);
        infoPoint.HighlightTag();

        if (!InfoPointsToShow.Contains(infoPoint))
        {
            InfoPointsToShow.Enqueue(infoPoint);
        }

        InformationPointPopUp.characterIconState =
            infoPoint.RectTransform.anchoredPosition.x < ANCHORED_POSITION_MIDDLE ? InformationPointPopUp.ECharacterIconState.Left : InformationPointPopUp.ECharacterIconState.Right;

        ShowInfoPointsPopUp();

        OnInfoPointClick?.Invoke();
    }

    /// <summary>
    /// Handler for InformationPointPopUp.OnInfoPointOpened. It ignores inactive points, points with
    /// an empty GUID, and GUIDs already in passedInfoPointList, so each GUID is recorded only once.
    /// </summary>
    private void DiscoverInfoPoint(InformationPoint infoPoint)
    {
        PlayerProgress progress = PlayerProgressManager.Instance.progress;

        if (!infoPoint.IsActive || string.IsNullOrEmpty(infoPoint.GUID) 
                                || progress.passedInfoPointList.Any(p => p.guid == infoPoint.GUID))
        {
            return;
        }

        // Records when the point was first opened, as UTC Unix time in milliseconds.
        var infoPointProgress = new InfoPointProgress()
        {
            guid = infoPoint.GUID,
            discoveredTimeInMillis = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
        };

        // Marks a new postcard as achieved and not yet opened before the point is added to
        // progress.
        PostcardModel.SetNewPostcardOpened(false);
        PostcardModel.SetNewPostcardAchieved(true);
        PostcardModel.AchievePostcard(infoPoint);

        // The entry is added before saving and before UpdateTags, so both the saved data and the
        // refreshed tags include this point.
        progress.passedInfoPointList.Add(infoPointProgress);
        PlayerProgressManager.Instance.SaveProgress();

        UpdateTags();
    }

    /// <summary>
    /// Queues each point whose IsDiscovered is true and skips points already queued, so repeated
    /// calls from Start and from scene loads add no duplicates.
    /// </summary>
    private void FindDiscoveredInfoPoints()
    {
        foreach (InformationPoint infoPoint in InfoPointList)
        {
            if (infoPoint.IsDiscovered && !InfoPointsToShow.Contains(infoPoint))
            {
                InfoPointsToShow.Enqueue(infoPoint);
            }
        }
    }

    /// <summary>
    /// Posts a postponed pop-up that runs only on the main scene, with no state opening, no
    /// tutorial active and no other pop-up open. Its action hands over the shared queue and
    /// switches to the InformationPoint state.
    /// </summary>
    private static void ShowInfoPointsPopUp()
    {
        var popUpItem = new PostponedPopUpManager.PopUpItem(EPopUpPriority.InfoPoint);

        popUpItem.SetCondition(() => !StateManager.Instance.isOpeningState
                                     && LoaderScene.Instance.IsSceneMain
                                     && !TutorialMetaGame.IsAnyTutorialActive
                                     && !BehaviourPopUp.IsPopupOpen);

        popUpItem.SetAction(() =>
        {
            InformationPointPopUp.InfoPointsToShow = InfoPointsToShow;
            StateManager.Instance.ChangeState(StateType.InformationPoint);
        });

        StateManager.Instance.PostponedPopUp.Add(popUpItem);
    }

    /// <summary>
    /// Works like ShowInfoPointsPopUp, but posts nothing when the queue is empty and rechecks the
    /// count when the condition is evaluated, so an item posted earlier can't open an empty pop-up.
    /// </summary>
    private static void RegisterShowDiscoveredInfoPoints()
    {
        if (InfoPointsToShow.Count == 0)
        {
            return;
        }

        var popUpItem = new PostponedPopUpManager.PopUpItem(EPopUpPriority.InfoPoint);

        popUpItem.SetCondition(() => !StateManager.Instance.isOpeningState 
                                     && LoaderScene.Instance.IsSceneMain 
                                     && InfoPointsToShow.Count > 0
                                     && !TutorialMetaGame.IsAnyTutorialActive
                                     && !BehaviourPopUp.IsPopupOpen);

        popUpItem.SetAction(() =>
        {
            InformationPointPopUp.InfoPointsToShow = InfoPointsToShow;
            StateManager.Instance.ChangeState(StateType.InformationPoint);
        });

        StateManager.Instance.PostponedPopUp.Add(popUpItem);
    }

    /// <summary>
    /// Both analytics calls send the point Id and the name of this controller's episode.
    /// </summary>
    private void SendOpenAnalytic(InformationPoint point)
    {
        AnalyticService.InformationPointOpen(point.Id, Game.GetEpisodeNameById(MapEpisode.episodeNumber));
    }

    private void SendTapAnalytic(InformationPoint point)
    {
        AnalyticService.InformationPointTap(point.Id, Game.GetEpisodeNameById(MapEpisode.episodeNumber));
    }

    #region EventHandlers

    /// <summary>
    /// Performs the same refill and registration as Start, on every scene load while this
    /// controller exists.
    /// </summary>
    private void OnSceneLoadedCallback(Scene scene, LoadSceneMode mode)
    {
        FindDiscoveredInfoPoints();
        RegisterShowDiscoveredInfoPoints();
    }

    #endregion
}
