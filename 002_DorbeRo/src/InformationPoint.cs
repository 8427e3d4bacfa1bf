/*
 * Represents one tappable point on a map episode. It decides whether the point is active from
 * level progress, whether it counts as discovered from the passed-point list, and which localized
 * message to show. The controller calls Init with itself and an index. The tag marker is built
 * once from a prefab under the tag root, on Awake or on the first UpdateTag, and UpdateTag maps
 * the point's status onto the tag's state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ExtensionMethods;
using UnityEngine;
using UnityEngine.UI;

public class InformationPoint : MonoBehaviour
{
    /// <summary>
    /// Matched against progress entries and postcard assets; hidden in the inspector.
    /// </summary>
    [HideInInspector][SerializeField] private string _guid;
    [SerializeField] private Transform _tagRoot;
    [SerializeField] private List<string> _messageLocaleKeyList;
    /// <summary>
    /// One-based unlock level; IsActive checks whether level _activatelevel - 1 is passed.
    /// </summary>
    [SerializeField] private int _activatelevel;

    private GameObject _infoPointTag;
    private InfoPointTag _tag;
    private bool _isInited;
    /// <summary>
    /// Steps through _messageLocaleKeyList on each read of Message.
    /// </summary>
    private int _messageIndex;
    private int _indexId;

    /// <summary>
    /// Joins the episode id and the index, so episode id 3 with index 2 gives "3_2"; Controller
    /// must be set first.
    /// </summary>
    public string Id => Controller.MapEpisode.EpisodeId + "_" + _indexId;

    public string GUID
    {
        get { return _guid; }
        set { _guid = value; }
    }

    /// <summary>
    /// False until the controller and its episode are set. For example, _activatelevel 5 makes the
    /// point active once level 4 of that episode is passed.
    /// </summary>
    public bool IsActive
    {
        get
        {
            if (Controller == null || Controller.MapEpisode == null)
            {
                return false;
            }

            return PlayerProgressManager.Instance.IsLevelPassed(Controller.MapEpisode.EpisodeIndex, _activatelevel - 1);
        }
    }

    /// <summary>
    /// True for an active point whose GUID is not yet in passedInfoPointList; once an entry with
    /// that GUID exists, it is false.
    /// </summary>
    public bool IsDiscovered => IsActive &&
                                PlayerProgressManager.Instance.progress.passedInfoPointList.All(p => p.guid != GUID);

    public bool IsOpened => IsActive && !IsDiscovered;

    #region Postcard

    private IPostcardChestModel PostcardModel => PostcardChestModel.Instance;
    
    #endregion

    public Transform TagRoot => _tagRoot;

    public InfoPointTag Tag => _tag;

    /// <summary>
    /// For a locked point, {levelNumber} is replaced by _activatelevel plus the episode's level
    /// offset, so 5 + 20 gives 25. For an active point that isn't discovered, each read advances
    /// _messageIndex, so keys a, b give a, b, a on successive reads.
    /// </summary>
    public string Message
    {
        get
        {
            if (!IsActive)
            {
                var localizedText = new StringBuilder();

                localizedText.Append("INFO_POINT_LOCKED".Localize(Localization.LocalesCategory.InfoPoints));

                var levelNumber = _activatelevel;
                if (Controller != null && Controller.MapEpisode != null)
                {
                    levelNumber += PlayerProgressManager.Instance.GetEpisodeLevelCountOffset(Controller.MapEpisode.episodeNumber);
                }
                localizedText.Replace("{levelNumber}", levelNumber.ToString());

                return localizedText.ToString();
            }

            // This placeholder is checked before the discovered text, so an empty list also hides
            // that text.
            if (_messageLocaleKeyList.Count == 0)
            {
                return "Message list is empty";
            }

            if (IsDiscovered)
            {
                return "INFO_POINT_DISCOVER".Localize(Localization.LocalesCategory.InfoPoints);
            }

            if (_messageIndex >= _messageLocaleKeyList.Count)
            {
                _messageIndex = 0;
            }

            return _messageLocaleKeyList[_messageIndex++].Localize(Localization.LocalesCategory.InfoPoints);
        }
    }

    public InfoPointController Controller { get; private set; }

    public RectTransform RectTransform { get; private set; }

    #region API

    /// <summary>
    /// Sets the back-link and index, then shows the tag as Opened or Locked; UpdateTag runs the
    /// one-time setup if Awake hasn't run yet.
    /// </summary>
    public void Init(InfoPointController controller, int indexId)
    {
        Controller = controller;
        _indexId = indexId;
        UpdateTag(false);
    }

    /// <summary>
    /// _isInited is set before InitTag, so a tag that can't be built at that moment (no Game
    /// instance or no tag root) is never built later, and _tag stays null.
    /// </summary>
    private void Init()
    {
        if (_isInited)
        {
            return;
        }

        _isInited = true;

        RectTransform = GetComponent<RectTransform>();

        InitTag();
    }

    private void Awake()
    {
        Init();
    }

    #endregion API

    private void InitTag()
    {
        if (Game.Instance == null)
        {
            return;
        }

        if (_tagRoot == null)
        {
            return;
        }

        // new Color() is fully transparent, which hides the tag root's own image behind the
        // marker.
        var img = _tagRoot.GetComponent<Image>();
        if (img != null)
        {
            img.color = new Color();
        }

        if (_infoPointTag == null)
        {
            _infoPointTag = Instantiate(Game.Instance.prefInfoPointTag);
            // Scale and position are reset after parenting, so the marker sits at the tag root's
            // origin at unit scale.
            _infoPointTag.transform.SetParent(_tagRoot);
            _infoPointTag.transform.localScale = Vector3.one;
            _infoPointTag.transform.localPosition = Vector3.zero;

            _tag = _infoPointTag.GetComponent<InfoPointTag>();
            _tag.Init(this);
        }
    }

    /// <summary>
    /// Does nothing when there is no tag; a true argument takes priority over IsActive.
    /// </summary>
    public void UpdateTag(bool isDiscovered)
    {
        Init();

        if (_tag == null)
        {
            return;
        }

        if (isDiscovered)
        {
            _tag.SetState(InfoPointTag.EState.Discovered);
        }
        else if (IsActive)
        {
            _tag.SetState(InfoPointTag.EState.Opened);
        }
        else
        {
            _tag.SetState(InfoPointTag.EState.Locked);
        }
    }

    public void HighlightTag()
    {
        _tag.Highlight();
    }
    
    public string GetPoinId()
    {
        return Id;
    }
    
    /// <summary>
    /// Computes episodeId * 1000 + unlock level, so episode 4 with level 12 gives 4012.
    /// </summary>
    public int GetId(int episodeId)
    {
        return episodeId * 1000 + _activatelevel;
    }
}
