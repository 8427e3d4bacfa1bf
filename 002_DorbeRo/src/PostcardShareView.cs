/*
 * Detail screen of a master-detail view that shows one postcard and a share button. SetPostcard
 * sets the title and image, and it needs RootView to be assigned first. Show and Hide are guarded
 * by IsShown; they subscribe or unsubscribe the Facebook login event and slide the share button in
 * or out with DOTween. Sharing downloads the postcard's PNG by sprite name from the server, writes
 * it to the temporary cache and hands the file to NativeShare, with the button disabled while this
 * runs.
 */
using System;
using System.Collections;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class PostcardShareView : MonoBehaviour, IMasterDetailContent
{
    [SerializeField] private Image _contentImage;

    [Header("Share button")]
    [SerializeField] private Button _shareButton;
    [SerializeField] private RectTransform _shareButtonRectTransform;
    [SerializeField] private AnimationCurve _shareButtonShowCurve;
    [SerializeField] private float _shareButtonShowDuration;
    [SerializeField] private RectTransform _shareButtonVisiblePivot;
    [SerializeField] private RectTransform _shareButtonHiddenPivot;

    public MasterDetailViewStates State => MasterDetailViewStates.Detail;
    public IMasterDetailView RootView { get; set; }
    public Postcard Postcard { get; private set; }
    public void SetPostcard(Postcard postcard)
    {
        Postcard = postcard;
        RootView.Title.SetTitleText(State, Postcard.Title.Localize(Localization.LocalesCategory.InfoPoints));
        _contentImage.sprite = Postcard.Sprite;
    }

    private void Awake()
    {
        // Puts the button at the hidden pivot at once, with no tween, before the first Show.
        SwitchShareButtonVisibility(false, false);
    }

    public bool IsShown { get; private set; }

    public void Show()
    {
        if (IsShown) return;
        IsShown = true;

        // While the view is shown, any login status change triggers a share attempt.
        FacebookManager.OnLoginStatusChange += OnLoggedIn;

        SwitchShareButtonVisibility(true, true);

        AnalyticService.WindowOpen(AnalyticsConstantEvents.Locations.PostCardView.ToString(),
            Postcard != null ? Postcard.Id : string.Empty);
    }

    public void Hide()
    {
        if (!IsShown) return;
        IsShown = false;

        FacebookManager.OnLoginStatusChange -= OnLoggedIn;

        SwitchShareButtonVisibility(false, true);
    }

    private void SwitchShareButtonVisibility(bool isVisible, bool isAnimated)
    {
        // Removing the listener first means it is attached at most once. During a tween the button
        // has no listener until the move completes.
        _shareButton.onClick.RemoveListener(OnShareClicked);

        if (!isAnimated)
        {
            _shareButtonRectTransform.anchoredPosition = isVisible
                ? _shareButtonVisiblePivot.anchoredPosition
                : _shareButtonHiddenPivot.anchoredPosition;
            _shareButton.onClick.AddListener(OnShareClicked);
        }
        else
        {
            _shareButtonRectTransform
                .DOAnchorPos(
                    isVisible ? _shareButtonVisiblePivot.anchoredPosition : _shareButtonHiddenPivot.anchoredPosition,
                    _shareButtonShowDuration).SetEase(_shareButtonShowCurve).OnComplete(() =>
                {
                    _shareButton.onClick.AddListener(OnShareClicked);
                });
        }
    }

    #region Sharing
    private void OnShareClicked()
    {
        if (!ServerManager.Instance.IsActiveInternetConnection()) return;

        // Disabled to block repeated downloads; it is enabled again on both the error path and the
        // success path.
        _shareButton.interactable = false;
        string postcardName = Postcard.Sprite.name;
        Uri url = ConstructRemotePostcardUri(postcardName);
        StartCoroutine(LoadPostcardFromServerAndShare(url.ToString(), postcardName));
    }

    private IEnumerator LoadPostcardFromServerAndShare(string uri, string postcardName)
    {
        // The yield waits until the WWW download finishes or fails.
        var www = new WWW(uri);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            CustomDebugLogger.DebugLogger.E(
                $"Cannot Load postcard image from server : {www.error}", CustomDebugLogger.LogColor.Red);
            _shareButton.interactable = true;
            yield break;
        }

        Texture2D texture = www.texture;

        // The file is named after the sprite, so sharing the same postcard again overwrites its
        // cached file.
        string texturePath = Path.Combine(Application.temporaryCachePath, postcardName + ".png");
        File.WriteAllBytes(texturePath, texture.EncodeToPNG());

        new NativeShare()
            .SetTitle("Enjoy Traveling Blast!")
            .SetText("Enjoy Traveling Blast!")
            .AddFile(texturePath)
            .Share();

        _shareButton.interactable = true;
    }

    /// <summary>
    /// Ignores the state value and tries to share on any login status change.
    /// </summary>
    private void OnLoggedIn(bool state)
    {
        OnShareClicked();
    }

    private Uri ConstructRemotePostcardUri(string postcardName)
    {
        // The URL is the postcard path constant plus the sprite name and ".png"; the Uri
        // constructor throws if the result is not a valid absolute URI.
        return new Uri(ConstServerPath.POSTCARDS_PATH + postcardName + ".png");
    }
    #endregion

}
