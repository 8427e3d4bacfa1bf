/*
 * Lazily created singleton that switches every active GrayScaleEffect found in the scene on or
 * off.
 */
using UnityEngine;

namespace TelreVex.LORVOZA.Effects
{
    public class EffectsManager
    {
        private static EffectsManager _instance;

        private EffectsManager()
        {
        }

        public static EffectsManager Instance
        {
            get { return _instance ?? (_instance = new EffectsManager()); }
        }

        public void ApplyGrayscaling(float effectAmount)
        {
            var effects = Object.FindObjectsOfType<GrayScaleEffect>();

            foreach (var effect in effects)
            {
                // The amount works only as an on/off switch: any positive value enables, zero or
                // negative disables.
                effect.Enabled = effectAmount > 0;
            }
        }
    }
}
