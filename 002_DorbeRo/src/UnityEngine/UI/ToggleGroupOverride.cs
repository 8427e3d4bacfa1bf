/*
 * ToggleGroup subclass that adds no members of its own.
 */
using DG.Tweening;

namespace UnityEngine.UI
{
    public class ToggleGroupOverride : ToggleGroup
    {
    }
}
