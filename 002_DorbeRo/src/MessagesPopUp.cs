/*
 * Shows the player's received life requests from social friends, both asks for a life and gifted
 * lives, and lets the player act on each row or on all of them at once. Show subscribes to row
 * clicks and to request add/remove events, then Initialize either closes at once when social
 * features are unavailable or binds the rows and sets the accept button label. Every add or remove
 * event rebinds the whole list, reusing pooled row views. RequestButtonClicked collects gifted
 * lives up to the cap, then answers asks, then closes. CloseButton drops the three subscriptions
 * that Show added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MessagesPopUp : BehaviourPopUp
{
    [SerializeField] TextMeshProUGUI _acceptButtonText;
    [SerializeField] ScrollRect _scroll;
    [SerializeField] GameObject _friendItemObject;

    FacebookManager Facebook => FacebookManager.Instance;

    /// <summary>
    /// Social features need friends, a logged-in session and an active internet connection, and all
    /// three are rechecked on each read.
    /// </summary>
    bool IsSocialAvailable => Facebook.HaveFriends && Facebook.IsLoggedIn && ServerManager.Instance.IsActiveInternetConnection();

    /// <summary>
    /// Re-queried on every access, so each use sees the current request set rather than a snapshot.
    /// </summary>
    public List<FacebookRequestData> Requests => Facebook.gameRequests.GetReceivedRequests(RequestType.AskForLife, RequestType.SendLife);
    List<MessageItemView> ItemViews { get; set; }

    public override void Show()
    {
        EnabledPopUp();
        base.Show();

        MessageItemView.OnClickedEvent += OnItemClickedCallback;
        Facebook.gameRequests.AddedRequest += OnRequestUpdateCallback;
        Facebook.gameRequests.RemovedRequest += OnRequestUpdateCallback;

        Initialize();
    }

    public override void CloseButton()
    {
        base.CloseButton();
        MessageItemView.OnClickedEvent -= OnItemClickedCallback;
        Facebook.gameRequests.AddedRequest -= OnRequestUpdateCallback;
        Facebook.gameRequests.RemovedRequest -= OnRequestUpdateCallback;
    }

    void Initialize()
    {
        if(!IsSocialAvailable)
        {
            // CloseButton also removes the handlers Show just attached, so an unavailable popup
            // leaves no listeners behind.
            CloseButton();
            return;
        }

        BindItemViews();
        SetButtonText();
    }

    /// <summary>
    /// The view pool only grows. With 3 views and 5 requests, 2 views are created. With 5 views and
    /// 2 requests, the last 3 get null data and are hidden. Sorting by requestType keeps rows of
    /// the same type together.
    /// </summary>
    void BindItemViews()
    {
        if(ItemViews == null)
        {
            ItemViews = new List<MessageItemView>();
        }

        List<FacebookRequestData> requestData = Requests.OrderBy(r => r.requestType).ToList();

        while(ItemViews.Count < requestData.Count)
        {
            ItemViews.Add(CreateMessageItemView(_friendItemObject));
        }

        for(int i = 0; i < ItemViews.Count; i++)
        {
            MessageItemView itemView = ItemViews[i];

            if(i < requestData.Count)
            {
                FacebookRequestData request = requestData[i];
                // Find returns null when the sender is not in the friend list, and the row is
                // still initialized with that null friend.
                FacebookFriendData friend = Facebook.facebookFriends.Find(f => f.id.Equals(request.senderId));

                itemView.Initialize(friend, request);
                itemView.Show();
            }
            else
            {
                itemView.Initialize(null, null);
                itemView.Hide();
            }
        }

        // Scrolls back to the top after every rebind.
        _scroll.verticalNormalizedPosition = 1f;
    }

    MessageItemView CreateMessageItemView(GameObject prototype)
    {
        MessageItemView friendItemView = Instantiate(_friendItemObject,
            Vector3.zero,
            Quaternion.identity,
            _scroll.content.transform)
            .GetComponent<MessageItemView>();

        return friendItemView;
    }

    public void InviteButtonClicked()
    {
        if(Facebook.IsLoggedIn)
        {
            Facebook.connectLocation = AnalyticsConstantEvents.Locations.Retry;
            Facebook.ShowInviteFriendsWindow();
        }
    }

    public void RequestButtonClicked()
    {
        if(!IsSocialAvailable) return;

        GetReceivedLives();
        SendAskedLives();

        CloseButton();
    }

    void GetReceivedLives()
    {
        // Example: maxLives 5 with 2 lives held gives 3 needed. Five gifted requests then yield 3
        // lives and delete the first 3 request ids, while 1 gifted request yields 1 life and
        // deletes that one. Nothing is taken when lives are full or unlimited.
        int neededLivesForMax = GameManager.Instance.config.maxLives - PlayerProgressManager.Instance.progress.lifesCount;

        if(neededLivesForMax <= 0 || PlayerProgressManager.Instance.IsUnlimitedLife) return;

        List<FacebookRequestData> receivedRequests = Requests.Where(r => r.requestType == RequestType.SendLife).ToList();
        var takingLivesCount = (receivedRequests.Count > neededLivesForMax)
            ? neededLivesForMax
            : receivedRequests.Count;

        PlayerProgressManager.Instance.LivesChangeCountBy(takingLivesCount);
        AnalyticService.CollectLife(takingLivesCount);

        Facebook.DeleteGameRequestRange(receivedRequests.Select(r => r.requestId).Take(neededLivesForMax).ToList());
    }

    void SendAskedLives()
    {
        // Only rows currently bound to an ask with a known friend count; hidden pooled rows carry
        // null data and are skipped.
        var sendingFriendDatas = ItemViews.Where(i => i.RequestData != null && i.FriendData != null && i.RequestData.requestType == RequestType.AskForLife).ToList();
        var skippingFriendIds = Requests.Where(r => r.requestType == RequestType.SendLife).Select(r => r.requestId).ToList();

        // Every visible ask row's friend id goes here before the ask-only deletion is issued.
        Facebook.gameRequests.toSendAfterDeleteIDS = sendingFriendDatas.Select(r => r.FriendData.id).ToList();
        Facebook.gameRequests.toSendAfterDeleteTYPE = RequestType.SendLife;

        var requestIds = sendingFriendDatas.Select(i => i.RequestData.requestId).ToList();
        // Any ask request id that also appears among the gifted-life request ids is removed before
        // the deletion is issued.
        var deletingRequests = requestIds.Except(skippingFriendIds).ToList();

        Facebook.DeleteGameRequestRange(deletingRequests);
        AnalyticService.SendLives(sendingFriendDatas.Count);
    }

    void SetButtonText() //set _acceptButtonText
    {
        bool anyReceived = Requests.Any(r => r.requestType == RequestType.SendLife);
        bool anyAsked = Requests.Any(r => r.requestType == RequestType.AskForLife);

        // Both types give "Accept and Send", only asks give "Send All", and only gifts or an empty
        // list give "Accept All".
        _acceptButtonText.text = anyReceived && anyAsked ? "Accept and Send" : anyAsked ? "Send All" : "Accept All";
    }

    // EVENTS

    void OnItemClickedCallback(MessageItemView itemView)
    {
        FacebookRequestData requestData = itemView.RequestData;

        // An ask stages its sender id with the SendLife type on gameRequests before the request is
        // deleted; a gift adds one life instead.
        if(itemView.RequestData.requestType == RequestType.AskForLife)
        {
            Facebook.gameRequests.toSendAfterDeleteIDS = new List<string>() { requestData.senderId };
            Facebook.gameRequests.toSendAfterDeleteTYPE = RequestType.SendLife;
        }
        else
        {
            int neededLivesForMax = GameManager.Instance.config.maxLives - PlayerProgressManager.Instance.progress.lifesCount;
            // A gift is left undeleted when lives are exactly at max or the unlimited-life end
            // time is still in the future, so its row stays for later.
            if(neededLivesForMax == 0 || PlayerProgressManager.Instance.progress.unlimitedLifeTimeEnding > DateTime.UtcNow) return;

            PlayerProgressManager.Instance.LivesChangeCountBy(1);
            AnalyticService.CollectLife(1);
        }

        Facebook.gameRequests.DeleteRequest(requestData.requestId);

        // The label is recomputed from the current requests. The rows are rebound through
        // OnRequestUpdateCallback if the deletion raises RemovedRequest.
        SetButtonText();
    }

    void OnRequestUpdateCallback(FacebookRequestData request)
    {
        BindItemViews();
    }
}
