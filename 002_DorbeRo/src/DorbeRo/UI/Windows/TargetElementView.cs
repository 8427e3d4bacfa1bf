/*
 * Unity view for one goal tile: an icon, a count label, a check mark and a slot for an extra inner
 * object. Its methods are thin setters that the goal mediator calls on create and on update.
 */
using Base.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.Windows
{
    public class TargetElementView : MonoBehaviour
    {
        [SerializeField]
        private ImageOverride _spriteIcon = null;
        [SerializeField]
        private ImageOverride _checkMark = null;
        [SerializeField]
        private TextOverride _contText = null;
        [SerializeField]
        private Transform innerContainer;

        public ImageOverride SpriteIcon
        {
            get { return _spriteIcon; }
        }

        public void SetIcon(Sprite icon)
        {
            _spriteIcon.sprite = icon;
        }
        
        public void SetInner(GameObject innerGO)
        {
            // A null object is ignored, so a failed inner load leaves the slot empty.
            if (innerGO == null)
                return;

            // worldPositionStays is false, so the inner object takes the slot's local space.
            innerGO.transform.SetParent(innerContainer, false);
        }

        public void SetScale(Vector2 newScale)
        {
            transform.localScale = newScale;
        }

        public void SetIsDone(bool isDone)
        {
            // The count and the check mark are mutually exclusive: a finished goal shows only the
            // check mark.
            _contText.gameObject.SetActive(!isDone);
            _checkMark.gameObject.SetActive(isDone);
        }

        public void SetCountText(string count)
        {
            _contText.text = count;
        }
    }
}
