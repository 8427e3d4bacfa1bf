/*
 * Shows a chest icon whose sprite is chosen from three serialized sprites by chest type, and also
 * offers a raw sprite setter. OnValidate fills an unassigned image from the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Enums;

namespace DorbeRo.Traveling.UI.HUD
{
    public class TreasureChestIconInnerView : MonoBehaviour
    {
        [SerializeField] private ImageOverride _image;
        [SerializeField] private Sprite _wooden;
        [SerializeField] private Sprite _silver;
        [SerializeField] private Sprite _gold;

        /// <summary>
        /// Holds the last type assigned. It starts at ChestType's default value, so assigning that
        /// value first leaves the image's current sprite in place.
        /// </summary>
        private ChestType _activeChestType;

        public Sprite Sprite
        {
            set
            {
                if (_image != null && _image.sprite != value)
                    _image.sprite = value;
            }
        }

        public ChestType ChestType {
            set {
                // The sprite is swapped only when the type changes, so the mediator's per-second
                // assignment does nothing while the type is stable. A type outside the three cases
                // is stored without touching the sprite.
                if (_activeChestType != value) {
                    switch (value) {
                        case ChestType.TreasureWood:
                            _image.sprite = _wooden;
                            break;
                    case ChestType.TreasureSilver:
                        _image.sprite = _silver;
                            break;
                        case ChestType.TreasureGold:
                            _image.sprite = _gold;
                            break;
                        }
                }

                _activeChestType = value;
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
