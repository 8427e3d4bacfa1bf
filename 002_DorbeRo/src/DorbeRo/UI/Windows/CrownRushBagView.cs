/*
 * Shows one bag slot of the crown rush progress bar, an icon plus a shine object, set one at a
 * time or together through SetData from a BagEntity.
 */
namespace DorbeRo.UI.Windows
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using Object = UnityEngine.Object;
    
    public class CrownRushBagView : MonoBehaviour
    {
        [SerializeField] private ImageOverride _icon;
        [SerializeField] private GameObject _shine;
        
        public void SetData(BagEntity data)
        {
            Icon = data.Icon;
            ShineEnabled = data.ShineEnabled;
        }

        /// <summary>
        /// Tolerates an unassigned _icon: the getter returns null and the setter does nothing.
        /// </summary>
        public AsyncSprite Icon
        {
            get => _icon != null ? _icon.AsyncSprite : null;
            set
            {
                if (_icon != null)
                {
                    _icon.AsyncSprite = value;
                }
            }
        }

        public bool ShineEnabled
        {
            // Reads activeSelf, so it reports the shine's own flag even when a parent object is
            // inactive.
            get => _shine != null && _shine.activeSelf;
            set
            {
                if (_shine != null)
                {
                    _shine.SetActive(value);
                }
            }
        }
    }
    
    /// <summary>
    /// Plain data used to fill a bag view in one call.
    /// </summary>
    public class BagEntity
    {
        public AsyncSprite Icon;
        public bool ShineEnabled;
    }
}
