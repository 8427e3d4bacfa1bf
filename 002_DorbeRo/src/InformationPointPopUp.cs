/*
 * Presents queued information points one at a time. Show takes the next point from the static
 * queue and sets the character facing, message text and background, and a discovered point also
 * shows its postcard. Finishing a postcard view brings up the next queued point, so a batch of
 * discovered points is shown in one opening. After the last one the popup closes and sends all
 * progress. Each opened point is announced through OnInfoPointOpened, and IsPopupOpen is set on
 * enable and cleared one second after disable.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using ExtensionMethods;
using TelreVex.MagicBakery;
using Localization;
using UI.Popups;
using UI.Postcards;
using UnityEngine;
using UnityEngine.UI;

public class InformationPointPopUp : MessagePopUpBase
{
    public enum ECharacterIconState
    {
        Left = 0,
        Right
    }

    [SerializeField]
    private Image _imageBack;
    [SerializeField]
    private Sprite _spriteActiveBg;
    [SerializeField]
    private Sprite _spriteNotActiveBg;
    [SerializeField]
    private RectTransform _rtCharacterHolder;
    [SerializeField]
    private RectTransform _rtBubbleHolder;
    [SerializeField]
    private RectTransform _rtName;
    [SerializeField]
    private NewPostcardView _newPostcardView;
    [SerializeField]
    private TMPro.TextMeshProUGUI _messageLabel;

    /// <summary>
    /// Starts with an empty handler so it can be invoked without a null check.
    /// </summary>
    public static event System.Action<InformationPoint> OnInfoPointOpened = delegate(InformationPoint a) { return; };
    /// <summary>
    /// Shared by all instances; callers fill it before Show, which dequeues one item and throws if
    /// the queue is empty.
    /// </summary>
    private static Queue<InformationPoint> _infoPointsToShow = new Queue<InformationPoint>();
    public static ECharacterIconState characterIconState = ECharacterIconState.Right;

    public static Queue<InformationPoint> InfoPointsToShow { get => _infoPointsToShow; set => _infoPointsToShow = value; }

    private IPostcardChestModel PostcardModel
    {
        get
        {
            return PostcardChestModel.Instance;
        }
    }

    /// <summary>
    /// Left keeps the scale at one; Right mirrors the character, bubble and name on the x axis with
    /// a scale of (-1,1,1). The bubble holder is optional and skipped when null.
    /// </summary>
    private void ShowCharacterIcon(ECharacterIconState state)
    {
        var scale = state == ECharacterIconState.Left ? Vector3.one : new Vector3(-1, 1, 1);

        _rtCharacterHolder.localScale = scale;
        if (_rtBubbleHolder != null)
            _rtBubbleHolder.localScale = scale;
        _rtName.localScale = scale;
    }

    public override void Show()
    {
        EnabledPopUp();
        UpdateLocales();
        Show(SHOW_TIME);
        ShowSelectedInfoPoint(InfoPointsToShow.Dequeue());

        if (PlayerProgressManager.Instance.progress.currentLevel == 4)
            AnalyticService.TutorialState(21);
    }

    private void UpdateLocales()
    {
        _messageLabel.text = "InformationPointPopUpTap".Localize();
    }

    private void ShowSelectedInfoPoint(InformationPoint point)
    {
        ShowCharacterIcon(characterIconState);
        _imageBack.enabled = point.IsDiscovered;

        _messageQueue = MessageSplit(point.Message);
        UpdateText();

        if (point.IsDiscovered)
        {
            // Single requires exactly one postcard in the episode with this point's GUID and
            // throws otherwise.
            var postcard = point.Controller.MapEpisode.Postcards.Single(p => p.InformationPointGUID == point.GUID);

            _newPostcardView.Activate(postcard);
            _newPostcardView.SetDoneCallback(() =>
            {
                PostcardModel.SetNewPostcardAchieved(false);
                // More queued points are shown in place through this callback; only after the last
                // one is the tag cleared, the postcard view reset and the popup closed.
                if (InfoPointsToShow.Count > 0)
                    ShowSelectedInfoPoint(InfoPointsToShow.Dequeue());
                else
                {
                    point.UpdateTag(false);
                    _newPostcardView.Activate(null);
                    _imageBack.enabled = false;
                    CloseButton();
                    ServerManager.Instance.GeneralRequests.SendAllProgress();
                }
            });
        }
        else
            _newPostcardView.Activate(null);

        CharacterPool.Instance.characterObject.PlayAnimation(point.IsActive ? CharacterAnim.Happy : CharacterAnim.Sad);
        OnInfoPointOpened.Invoke(point);
    }

    private void OnEnable()
    {
        IsPopupOpen = true;
        LocaleManager.Instance.OnLocaleChangedEvent += UpdateLocales;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        DOVirtual.DelayedCall(1f, () => { IsPopupOpen = false; });
        LocaleManager.Instance.OnLocaleChangedEvent -= UpdateLocales;
    }
}
