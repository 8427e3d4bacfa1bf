/*
 * Unity image effect that, also in edit mode, renders the camera image through the assigned
 * material when it is enabled, supported and set, and otherwise copies the image unchanged.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace TelreVex.LORVOZA.Effects
{
    [ExecuteInEditMode]
    public class GrayScaleEffect : PostEffectsBase
    {
        public bool Enabled;

        [SerializeField]
        private Material _mat;

        protected virtual void OnRenderImage(RenderTexture src, RenderTexture dest)
        {
            if (Enabled && isSupported && _mat != null)
            {
                Graphics.Blit(src, dest, _mat);
            }
            else
            {
                Graphics.Blit(src, dest);
            }
        }
    }
}
