/*
 * Event payloads for scene loading and pop-up display, each built from constructor arguments kept
 * in properties with private setters. The scene-loaded and pop-up-showed events carry both the
 * previous and the new value, so handlers can react to the transition itself.
 */
using TelreVex.MagicBakery;

namespace Events
{
    /// <summary>
    /// Unlike the other classes in this file it has no EventBus.Event base class.
    /// </summary>
    public class LoadSceneEvent
    {
        public LoadSceneEvent(string sceneName)
        {
            SceneName = sceneName;
        }

        public string SceneName { get; private set; }
    }

    public class SceneLoadedEvent : EventBus.Event
    {
        public SceneLoadedEvent(string previousScene, string newScene)
        {
            PreviousScene = previousScene;
            NewScene = newScene;
        }

        public string PreviousScene { get; private set; }
        public string NewScene { get; private set; }
    }

    public class PopUpShowedEvent : EventBus.Event
    {
        public PopUpShowedEvent(StateType previousPopUp, StateType newPopUp)
        {
            PreviousPopUp = previousPopUp;
            NewPopUp = newPopUp;
        }

        public StateType PreviousPopUp { get; private set; }
        public StateType NewPopUp { get; private set; }
    }

    public class ShowPopUpEvent : EventBus.Event
    {
        /// <summary>
        /// Only the pop-up type is required: priority defaults to EPopUpPriority.None, and the
        /// condition and action delegates default to null.
        /// </summary>
        public ShowPopUpEvent(StateType type, EPopUpPriority priority = EPopUpPriority.None, PostponedPopUpManager.PopUpItem.Condition condition = null,
            PostponedPopUpManager.PopUpItem.Action action = null)
        {
            Type = type;
            Priority = priority;
            Condition = condition;
            Action = action;
        }

        public StateType Type { get; private set; }
        public EPopUpPriority Priority { get; private set; }
        public PostponedPopUpManager.PopUpItem.Condition Condition { get; private set; }

        public PostponedPopUpManager.PopUpItem.Action Action { get; private set; }

    }
}
