/*
 * Exposes a write-only tint for the image of the icon, and OnValidate, which the Unity editor
 * runs, fills an unassigned image from the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.Traveling.UI.HUD
{
    public class PromoPackIconInnerView : MonoBehaviour
    {
        [SerializeField] private ImageOverride _image;

        public Color SpriteColor
        {
            set
            {
                _image.color = value;
            }
        }

        void OnValidate()
        {
            if (_image == null)
            {
                _image = GetComponent<ImageOverride>();
            }
        }
    }
}
