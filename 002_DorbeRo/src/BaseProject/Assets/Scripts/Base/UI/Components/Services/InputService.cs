/*
 * Reads the first touch through Unity's legacy Input API and reports its screen position, whether
 * a touch has started away from UI, and whether input should count as ended. Pointer-over-UI
 * checks go through EventSystemWrapper, with the touch's fingerId when a touch exists.
 */
using UnityEngine;

namespace BaseProject.Assets.Scripts.Base.UI.Components.Services {
    public class InputService {
        public InputService() {
        }

        /// <summary>
        /// Only the first touch counts, and with no touches the result is Vector2.zero, the same
        /// value as a real touch at the screen origin.
        /// </summary>
        public Vector2 GetInputPosition() {
            return Input.touchCount > 0 ? Input.GetTouch(0).position : Vector2.zero;
        }

        public bool IsInputStarted() {
            if (Input.touchCount > 0) {
                var touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began) {
                    // A touch that begins over a UI object is not reported as a start.
                    return !EventSystemWrapper.IsPointerOverGameObject(touch.fingerId);
                }
            }

            return false;
        }

        public bool IsInputEnded() {
            if (Input.touchCount > 0) {
                var touch = Input.GetTouch(0);
                // Being over UI counts as ended in any touch phase, so a touch that moves onto UI
                // reports ended before it lifts.
                if (EventSystemWrapper.IsPointerOverGameObject(touch.fingerId)) {
                    return true;
                }

                if (touch.phase == TouchPhase.Ended) {
                    return true;
                }

                return false;
            } else {
                // With no touch, the result depends only on the pointer-over-UI check made without
                // a finger id.
                return EventSystemWrapper.IsPointerOverGameObject();
            }
        }

        public override string ToString() {
            var stringBuilder = new System.Text.StringBuilder();
            stringBuilder.AppendLine("mouse button down : " + Input.GetMouseButtonDown(0));
            stringBuilder.AppendLine("mouse button up : " + Input.GetMouseButtonUp(0));
            stringBuilder.AppendLine("touch count : " + Input.touchCount);
            stringBuilder.AppendLine("touch phase : " + (Input.touchCount > 0 ? Input.GetTouch(0).phase.ToString() : "none"));
            stringBuilder.AppendLine("is pointer under game object : " + (Input.touchCount > 0 ? EventSystemWrapper.IsPointerOverGameObject(Input.GetTouch(0).fingerId) : EventSystemWrapper.IsPointerOverGameObject()));
            return stringBuilder.ToString();
        }
    }
}
