/*
 * Per-object component holding a single public sound flag.
 */
using UnityEngine;

namespace Base.UI.Components
{
    [DisallowMultipleComponent]
    public class UISoundSettings : MonoBehaviour
    {
        public bool PreventDefaultSoundEffect;
    }
}
