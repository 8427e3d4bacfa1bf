/*
 * Exposes a material assigned in the inspector through a read-only property for GUI highlighting.
 */
using UnityEngine;
 
namespace Base.Utilities
{
    public class HighLightShadersComponent :  MonoBehaviour
    {
        [SerializeField]
        private Material _guiHighLightMaterial;

        public Material GuiHighLightMaterial
        {
            get
            {
                return _guiHighLightMaterial;
            }
        }
    }
}
