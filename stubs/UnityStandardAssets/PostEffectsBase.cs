// Stand-in for UnityStandardAssets.ImageEffects (Unity Standard Assets image effects): the base of a screen effect; nothing is rendered here, so it only says the effect is supported.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : MonoBehaviour
    {
        protected bool isSupported = true;
    }
}
