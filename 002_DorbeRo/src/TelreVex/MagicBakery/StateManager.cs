/*
 * Singleton that owns popup states: it routes state changes to a lazily created StateController,
 * holds back changes while ConflictProgress is open by appending them to priviosStates, and caches
 * popup objects loaded from Resources under PopUps/. Init must run before ShowPopUpEvent messages
 * arrive; it preloads the listed popups hidden and subscribes to the event bus. Each event either
 * changes state at once or hands a conditional item to the PostponedPopUpManager. States held in
 * the queue are replayed later through ShowPopupQueue. The file also declares a few StateWindow
 * states, two of which show a popup while Fade blocks raycasts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TelreVex.MagicBakery
{
    public class StateManager : MonoBehaviour
    {
        #region Private
        [SerializeField]
        private GameObject[] _preloadedPopUps;
        [SerializeField]
        private PostponedPopUpManager _postponedPopUp;
        #endregion

        #region Static
        static private StateManager instance;
        private Canvas _canvas;
        #endregion
        public static StateManager Instance
        {
            get
            {
                // On first access it reuses a StateManager already in the scene, or otherwise
                // instantiates the prefab from GameManager settings and points its canvas at the
                // main camera with a plane distance of 7. Both paths cache the child Image as Fade
                // and keep the object across scene loads.
                if (instance == null)
                {
                    instance = (StateManager)FindObjectOfType(typeof(StateManager));
                    if (instance == null)
                    {
                        GameObject prefabCanvas = Instantiate(GameManager.Instance.settings.stateManagerPrefab);
                        instance = prefabCanvas.GetComponent<StateManager>();
                        instance.Fade = prefabCanvas.GetComponentInChildren<Image>();
                        instance._canvas = prefabCanvas.GetComponent<Canvas>();
                        instance._canvas.worldCamera = Camera.main;
                        instance._canvas.planeDistance = 7f;
                    }
                    else
                    {
                        instance.Fade = instance.GetComponentInChildren<Image>();
                        instance._canvas = instance.GetComponent<Canvas>();
                    }
                    DontDestroyOnLoad(instance);
                }
                return instance;
            }
        }

        #region Public

        /// <summary>
        /// Popups keyed by name, filled by GetPopUp; the cached instances persist across scenes.
        /// </summary>
        readonly Dictionary<string, GameObject> _popUps = new Dictionary<string, GameObject>();

        /// <summary>
        /// States held back while ConflictProgress is open, or added through AddPopupQueue;
        /// ShowPopupQueue replays them newest first.
        /// </summary>
        public List<StateType> priviosStates = new List<StateType>();

        private StateController _stateController;

        public StateController stateController
        {
            get
            {
                // Created on first access, so the controller exists even before Init runs.
                _stateController = _stateController ?? new StateController();
                return _stateController;
            }
        }
        public PostponedPopUpManager PostponedPopUp
        {
            get
            {
                return _postponedPopUp;
            }
        }
        /// <summary>
        /// True whenever the controller's current state is anything other than none.
        /// </summary>
        public bool isOpeningState { get { return !(stateController.CurrentState == StateType.none); } }

        private Image _fade;

        public Image Fade
        {
            get
            {
                // Reattaches Camera.main when the canvas camera reference is null, for example
                // after the camera it pointed to was destroyed together with its scene.
                if (Instance._canvas.worldCamera == null)
                {
                    Instance._canvas.worldCamera = Camera.main;
                    instance._canvas.planeDistance = 7f;
                }
                return _fade;
            }
            private set
            {
                _fade = value;
            }
        }

        #endregion
        #region Constructor
        private StateManager() { }
        #endregion
        #region Public

        public bool isStartOpeningPopUp = false;

        public void ChangeState(StateType state)
        {
            // While ConflictProgress is current, only noneCloseConflictProgress and
            // ConnectionError get through, and any other target is appended to priviosStates.
            // Example: the current state is ConflictProgress and the target is Bank, so Bank is
            // queued and the state stays unchanged.
            if (CurrentState != StateType.ConflictProgress ||
                CurrentState == StateType.ConflictProgress &&
                (state == StateType.noneCloseConflictProgress || state == StateType.ConnectionError))
            {
                stateController.ChangeState(state);
                // Cleared only when the change is forwarded, not when it is queued.
                isStartOpeningPopUp = false;
            }
            else
            {
                priviosStates.Add(state);
            }
        }

        public StateType CurrentState
        {
            get { return stateController.CurrentState; }
            // The setter goes straight to SetState, so it skips the ConflictProgress check in
            // ChangeState.
            set { stateController.SetState(value); }
        }

        public void Init()
        {
            foreach (var popup in _preloadedPopUps)
            {
                // Each preloaded prefab is looked up by its own name, so its instance is cached
                // under that key and starts hidden.
                GameObject gopopup = GetPopUp(popup.name);

                gopopup.SetActive(false);

            }

            // Pair with DeInit; otherwise the handler stays subscribed.
            EventBus.Subscribe<Events.ShowPopUpEvent>(OnShowPopUpCallback);
        }

        public void DeInit()
        {
            EventBus.Unsubscribe<Events.ShowPopUpEvent>(OnShowPopUpCallback);
        }

        #endregion
        #region Callback
        private void OnShowPopUpCallback(EventBus.Event evnt)
        {
            Events.ShowPopUpEvent showPopUpEvent = EventBus.CastEvent<Events.ShowPopUpEvent>(evnt);

            // An event of another type casts to null and is ignored.
            if (showPopUpEvent == null)
            {
                return;
            }

            // Without both a condition and an action, the popup opens at once; with both, it waits
            // in the postponed manager along with its Priority.
            if (showPopUpEvent.Condition == null || showPopUpEvent.Action == null)
            {
                ChangeState(showPopUpEvent.Type);
            }
            else
            {
                var item = new PostponedPopUpManager.PopUpItem(showPopUpEvent.Priority);
                item.SetCondition(showPopUpEvent.Condition);
                item.SetAction(showPopUpEvent.Action);

                PostponedPopUp.Add(item);
            }
        }
        #endregion
        public GameObject GetPopUp(string idPopUp)
        {
            // On a cache miss it loads PopUps/<id> from Resources and renames the instance to the
            // id, which drops Unity's Clone suffix. The instance is kept across scenes and cached.
            _popUps.TryGetValue(idPopUp, out GameObject gopopup);
            if (gopopup == null)
            {
                gopopup = Resources.Load<GameObject>("PopUps/" + idPopUp);
                gopopup = Instantiate(gopopup);
                gopopup.name = idPopUp;
                DontDestroyOnLoad(gopopup);
                _popUps.Add(idPopUp, gopopup);
            }
            return gopopup;
        }

        public void ShowPopupQueue()
        {
            // Replays the most recent queued state. Example: a queue of [Bank, Friends] opens
            // Friends and leaves [Bank]. If ConflictProgress is still current, ChangeState appends
            // Friends again and RemoveAt drops that copy, so the queue stays as it was.
            if (priviosStates.Count > 0)
            {
                ChangeState(priviosStates[priviosStates.Count - 1]);
                priviosStates.RemoveAt(priviosStates.Count - 1);
            }
        }
        public void ShowPopupQueue(StateType state)
        {
            // Replays the first queued entry equal to state and does nothing if there is none.
            // During ConflictProgress, the entry moves to the end of the queue.
            int index = priviosStates.FindIndex(x => x == state);
            if (index >= 0)
            {
                ChangeState(priviosStates[index]);
                priviosStates.RemoveAt(index);
            }
        }
        public void AddPopupQueue(StateType state)
        {
            priviosStates.Add(state);
        }

        public void RemoveFromPopupQueue(StateType state)
        {
            // Removes only the first matching entry.
            priviosStates.Remove(state);
        }

        public void QueueOnlyUnique()
        {
            // Drops repeated states, so each type is replayed at most once.
            priviosStates = priviosStates.Distinct().ToList();
        }
        public static bool IsPreviousState(StateType state)
        {
            // Compares against the controller's previous state, not the current one.
            return Instance.stateController.PreviousState.Equals(state);
        }
    }
}

namespace TelreVex.StateWindow
{
    using TelreVex.MagicBakery;

    public class InformationMessageState : BaseState
    {
        override public StateType type { get { return StateType.InformationMessage; } }

        override public void Load()
        {
            // Turns on raycast blocking on the shared Fade image before showing the popup; Unload
            // hides the popup and turns blocking off again.
            StateManager.Instance.Fade.raycastTarget = true;
            behaviourPopUp.Show();
        }

        public void Unload()
        {
            behaviourPopUp.Hide();
            StateManager.Instance.Fade.raycastTarget = false;
        }
    }

    public class InformationPointState : BaseState
    {
        override public StateType type { get { return StateType.InformationPoint; } }

        override public void Load()
        {
            // Same pattern as InformationMessageState: Fade blocks raycasts while the popup is
            // visible.
            StateManager.Instance.Fade.raycastTarget = true;
            behaviourPopUp.Show();
        }

        public void Unload()
        {
            behaviourPopUp.Hide();
            StateManager.Instance.Fade.raycastTarget = false;
        }
    }

    /// <summary>
    /// Holds only its type; loading and unloading come from BaseState, as in PostcardStorageState.
    /// </summary>
    public class PostcardState : BaseState
    {
        override public StateType type { get { return StateType.Postcard; } }
    }

    public class PostcardStorageState : BaseState
    {
        override public StateType type { get { return StateType.PostcardStorage; } }
    }
}
