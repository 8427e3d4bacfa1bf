/*
 * Shows one friend's life request as a list entry. Initialize stores the friend and the request,
 * sets the avatar (the cached one, one loaded later, or the default), then fills the texts and
 * buttons by request type. Both buttons raise one shared static event that carries the item, so a
 * listener reads FriendData and RequestData to act on it. Accepting is blocked while lives are
 * full or unlimited, and the hint trigger is enabled in those same cases.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MessageItemView : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _title;

    [SerializeField]
    private TextMeshProUGUI _message;

    [SerializeField]
    private Image _friendIcon;

    [SerializeField]
    private GameObject _sendButton;

    [SerializeField]
    private GameObject _acceptButton;

    [SerializeField]
    private HintTrigger _hintTrigger;

    /// <summary>
    /// Static, so every item raises the same event; the empty delegate lets Invoke run when nothing
    /// has subscribed.
    /// </summary>
    public static event System.Action<MessageItemView> OnClickedEvent = delegate { };

    public FacebookFriendData FriendData { get; private set; }

    public FacebookRequestData RequestData { get; private set; }

    public void Initialize(FacebookFriendData friendData, FacebookRequestData requestData)
    {
        FriendData = friendData;
        RequestData = requestData;
        // With no request the texts, buttons and icon keep whatever they showed before.
        if (RequestData == null)
        {
            return;
        }

        // Set the default first so a reused item never keeps the previous friend's avatar while a
        // new one loads; a sender missing from the friend list keeps it.
        _friendIcon.sprite = GameManager.Instance.settings.defaultSendReciveIcon;

        if (FriendData != null && FacebookManager.Instance.HasLoadedAvatar(FriendData.id))
        {
            _friendIcon.sprite = FacebookManager.Instance.GetAvatar(FriendData.id);
        }
        else if (FriendData != null)
        {
            // The callback also passes the loaded sprite back to the manager under the sender's
            // id.
            FacebookManager.Instance.LoadAvatar(FriendData.id, (sprite, facebookId) =>
            {
                _friendIcon.sprite = sprite;
                FacebookManager.Instance.SetFriendAvatar(facebookId, sprite);
            });
        }

        Bind();
        UpdateHintTriger();
    }

    private void Bind()
    {
        // Each of the two known request types shows one button; any other type hides both and gets
        // the gift title.
        _acceptButton.SetActive(RequestData.requestType == RequestType.SendLife);
        _sendButton.SetActive(RequestData.requestType == RequestType.AskForLife);
        _title.text = RequestData.requestType == RequestType.AskForLife ? "Please Help!" : "Take a gift!";

        // With no friend data the name is empty, so the message becomes " sent you a life" with a
        // leading space.
        string friendName = FriendData == null ? string.Empty
            : Transliteration.IsCyrillic(FriendData.name) ? Transliteration.ToLatin(FriendData.name) : FriendData.name;
        _message.text = RequestData.requestType == RequestType.AskForLife ? friendName + " asked for life" : friendName + " sent you a life";
    }

    public void AcceptButtonClicked()
    {
        if(!EnableAcceptLives)
        {
            return;
        }

        OnClickedEvent.Invoke(this);
    }

    public void SendButtonClicked()
    {
        // Sending is not gated by the life check.
        OnClickedEvent.Invoke(this);
    }

    private bool EnableAcceptLives
    {
        get
        {
            // With maxLives 5 and lifesCount 5 the difference is 0, so accepting is off; with a
            // count of 3 it is 2, which allows accepting unless lives are unlimited.
            return GameManager.Instance.config.maxLives - PlayerProgressManager.Instance.progress.lifesCount != 0 && !PlayerProgressManager.Instance.IsUnlimitedLife;
        }
    }

    public void UpdateHintTriger()
    {
        // Initialize calls this once, so it has to be called again when lives change for the hint
        // to stay current.
        _hintTrigger.enabled = !EnableAcceptLives;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
    
}
