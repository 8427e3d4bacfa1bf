/*
 * Shows a small entry icon for the top scores event: a container that is visible while the event
 * is initialized and either open or holding rewards, a countdown or "Results" label, and the
 * player's standing. Awake subscribes to the model's change events once the controller reports
 * IsInit, and each change callback re-runs BindView. OnEnable binds once, and Update refreshes
 * only the timer every frame. Clicking the icon raises ShowTopScoresEvent on the EventBus.
 */
using TMPro;
using UnityEngine;

public class TopScoresIcon : MonoBehaviour
{
    [SerializeField]
    private GameObject _container;
    [SerializeField]
    private TextMeshProUGUI _positionText;
    [SerializeField]
    private TextMeshProUGUI _timerText;
    [SerializeField]
    private string _timerFormat = "hh:mm:ss";

    /// <summary>
    /// Resolved again on every read rather than cached, so each access goes through
    /// DependencyInjector.
    /// </summary>
    private TopScores.ITopScoresModel Model => DependencyInjector.Resolve<TopScores.ITopScoresModel>();

    private void BindView()
    {
        // Until the controller is initialized the model is not read at all: the container is
        // hidden and nothing else is bound.
        if (!Game.Instance.TopScoresController.IsInit)
        {
            if (_container.activeSelf)
            {
                _container.SetActive(false);
            }
            return;
        }

        // Visible only when the event is initialized and is either still open or has rewards to
        // collect; an uninitialized event hides it even if the other flags are set.
        _container.SetActive(
            Model.IsEventInitialized.Value && Model.IsEventAvailable.Value
            || Model.IsEventInitialized.Value && Model.IsRewardsAvailable.Value);

        BindTimer();
        // The position is left blank while the event is uninitialized, before the tutorial reaches
        // FinalPopUp, or when there is no player.
        _positionText.text = !Model.IsEventInitialized.Value || Model.Tutorial.Value < TopScores.TutorialPhase.FinalPopUp
                            ? string.Empty
                            : Model.Player.Value != null ? Model.Player.Value.Position.Value.ToString() : string.Empty;
    }

    private void BindTimer()
    {
        // Three states in priority order: blank when uninitialized, the fixed "Results" label once
        // rewards are available, and otherwise the time left until EventExpirationTime in
        // _timerFormat.
        if (!Model.IsEventInitialized.Value)
        {
            _timerText.text = string.Empty;
        }
        else if (Model.IsRewardsAvailable.Value)
        {
            _timerText.text = "Results";
        }
        else
        {
            TopScores.TopScoresUtils.BindEventTimeLeft(_timerText, Model.EventExpirationTime.Value, _timerFormat);
        }
    }

    private void Awake()
    {
        if (Game.Instance == null)
        {
            return;
        }

        if (!Game.Instance.TopScoresController.IsInit)
        {
            return;
        }

        // Only a player present at Awake gets a position subscription; the other change events
        // still trigger a rebind if the player is assigned later.
        if (Model.Player.Value != null)
        {
            Model.Player.Value.Position.OnChangedEvent += OnPlayerPositionChangedCallback;
        }
        Model.EventId.OnChangedEvent += OnEventIdChangedCallback;
        Model.IsEventInitialized.OnChangedEvent += OnAvailabilityChangedCallback;
        Model.IsEventAvailable.OnChangedEvent += OnAvailabilityChangedCallback;
        Model.IsRewardsAvailable.OnChangedEvent += OnAvailabilityChangedCallback;
        Model.League.OnChangedEvent += OnLeagueChangedCallback;
    }

    private void OnDestroy()
    {
        if (Game.Instance != null && !Game.Instance.TopScoresController.IsInit)
        {
            return;
        }

        if (Model.Player.Value != null)
        {
            Model.Player.Value.Position.OnChangedEvent -= OnPlayerPositionChangedCallback;
        }
        Model.EventId.OnChangedEvent -= OnEventIdChangedCallback;
        Model.IsEventInitialized.OnChangedEvent -= OnAvailabilityChangedCallback;
        Model.IsEventAvailable.OnChangedEvent -= OnAvailabilityChangedCallback;
        Model.IsRewardsAvailable.OnChangedEvent -= OnAvailabilityChangedCallback;
        Model.League.OnChangedEvent -= OnLeagueChangedCallback;
    }

    private void OnEnable()
    {
        if (Game.Instance == null)
        {
            return;
        }

        if (!Game.Instance.TopScoresController.IsInit)
        {
            return;
        }

        BindView();
    }

    private void OnAvailabilityChangedCallback(bool state)
    {
        BindView();
    }

    private void OnEventIdChangedCallback(long eventId)
    {
        BindView();
    }

    private void OnPlayerPositionChangedCallback(int newPosition)
    {
        BindView();
    }

    private void OnLeagueChangedCallback(TopScores.League league)
    {
        BindView();
    }

    public void OnIconClicked()
    {
        EventBus.Raise(new TopScores.ShowTopScoresEvent());
    }

    private void Update()
    {
        // Runs every frame so the countdown text keeps moving without any model event.
        BindTimer();
    }
}
