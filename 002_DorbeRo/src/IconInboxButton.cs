/*
 * Shows a count badge for received ask-for-life and send-life requests while the player is online,
 * logged in to Facebook, has friends and has at least one such request; otherwise the badge hides
 * and the hint trigger turns on. Connection, login, friends and request add/remove events are
 * handled between OnEnable and OnDisable, and each one reruns CheckActivity. Clicking opens the
 * Messages state only while the badge is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class IconInboxButton : MonoBehaviour
{
    [SerializeField]
    private Image _icon;

    [SerializeField]
    private GameObject _countObject;

    [SerializeField]
    private TextMeshProUGUI _countText;

    [SerializeField]
    private HintTrigger _hintTrigger;

    /// <summary>
    /// Mirrors the last SetEnabled or SetDisabled call and gates ButtonClicked.
    /// </summary>
    private bool _isEnabled;
    /// <summary>
    /// Refreshed only by UpdateRequestsCount.
    /// </summary>
    private int _counter;

    void OnEnable()
    {
        ServerManager.Instance.InternetConnectionChangedOnFocus += CheckActivity;
        FacebookManager.OnLoginStatusChange += CheckActivity;
        FacebookManager.OnFriendsUpdate += OnFriendsUpdate;

        FacebookManager.Instance.gameRequests.AddedRequest += UpdateRequestsCount;
        FacebookManager.Instance.gameRequests.RemovedRequest += UpdateRequestsCount;

        // CheckActivity runs first with the previous count; UpdateRequestsCount then recounts and
        // checks again, so the shown text ends up current.
        CheckActivity(true);
        UpdateRequestsCount(null);
    }

    /// <summary>
    /// The request argument is not read; both lists are recounted in full, e.g. 2 ask and 3 send
    /// requests give 5.
    /// </summary>
    private void UpdateRequestsCount(FacebookRequestData request)
    {
        _counter = FacebookManager.Instance.gameRequests.GetReceivedRequests(RequestType.AskForLife).Count +
                    FacebookManager.Instance.gameRequests.GetReceivedRequests(RequestType.SendLife).Count;

        CheckActivity(false);
    }

    void OnDisable()
    {
        ServerManager.Instance.InternetConnectionChangedOnFocus -= CheckActivity;
        FacebookManager.OnLoginStatusChange -= CheckActivity;
        FacebookManager.OnFriendsUpdate -= OnFriendsUpdate;

        FacebookManager.Instance.gameRequests.AddedRequest -= UpdateRequestsCount;
        FacebookManager.Instance.gameRequests.RemovedRequest -= UpdateRequestsCount;

    }

    private void OnFriendsUpdate()
    {
        CheckActivity(false);
    }

    /// <summary>
    /// The argument is not read; the result depends only on the current manager state.
    /// </summary>
    private void CheckActivity(bool value)
    {
        bool isInternetActive = ServerManager.Instance.IsActiveInternetConnection(false);
        bool isFacebookLog = FacebookManager.Instance.IsLoggedIn;
        bool haveFriends = FacebookManager.Instance.HaveFriends;
        bool isActiveSendLives = InitializeSendLives(FacebookManager.Instance.gameRequests.GetReceivedRequests(RequestType.SendLife));
        bool isActiveAskLives = InitializeAskLives(FacebookManager.Instance.gameRequests.GetReceivedRequests(RequestType.AskForLife));
        bool isActiveNotification = isActiveSendLives || isActiveAskLives;

        if (isInternetActive && isFacebookLog && haveFriends && isActiveNotification)
        {
            SetEnabled();
        }
        else
        {
            SetDisabled();
        }
    }

    private void SetEnabled()
    {
        _hintTrigger.enabled = false;

        _countObject.SetActive(true);        
        _isEnabled = true;
        _countText.text = _counter.ToString();
    }

    private void SetDisabled()
    {
        _hintTrigger.enabled = true;
        _countObject.SetActive(false);
        _isEnabled = false;
        _countText.text = string.Empty;
    }

    private bool InitializeSendLives(List<FacebookRequestData> datas)
    {
        // True only with at least one request while logged in.
        bool isReady = datas.Count > 0 && FacebookManager.Instance.IsLoggedIn;
        return isReady;
    }

    private bool InitializeAskLives(List<FacebookRequestData> datas)
    {
        bool isReady = datas.Count > 0 && FacebookManager.Instance.IsLoggedIn;
        return isReady;
    }

    public void ButtonClicked()
    {
        // Both the badge state and a fresh connection check must pass at click time.
        if (_isEnabled && ServerManager.Instance.IsActiveInternetConnection(true))
        {
            TelreVex.MagicBakery.StateManager.Instance.ChangeState(TelreVex.MagicBakery.StateType.Messages);
        }
    }
}
