/*
 * Tutorial view with an arrow and a spot transform. Callers fade the arrow by changing its Image
 * alpha and animate it frame by frame by stepping SpriteIndex through AnimationSprites.
 */
using UnityEngine;
using UnityEngine.UI;
namespace DorbeRo.UI.Tutorial
{
    public sealed class TutorialSlideArrowView : TutorialView
    {
        [SerializeField]
        public RectTransform Arrow;

        [SerializeField]
        public RectTransform Spot;

        [SerializeField]
        public Sprite[] AnimationSprites;

        public float Alpha
        {
            get
            {
                return Arrow.GetComponent<Image>().color.a;
            }
            set
            {
                // Color is a struct, so it is copied, changed and assigned back for the new alpha
                // to take effect.
                var color = Arrow.GetComponent<Image>().color;
                color.a = value;
                Arrow.GetComponent<Image>().color = color;
            }
        }

        private int _spriteIndex;

        public void SetActive(bool value)
        {
            Arrow.gameObject.SetActive(value);
        }

        public int SpriteIndex
        {
            get
            {
                return _spriteIndex;
            }
            set
            {
                // The index is clamped into the array's range before it is used. For example, with
                // 4 sprites a value of 7 becomes 3 and a value of -2 becomes 0.
                _spriteIndex = Mathf.Clamp(value, 0, AnimationSprites.Length - 1);
                Arrow.GetComponent<Image>().sprite = AnimationSprites[_spriteIndex];
            }
        }
    }
}
