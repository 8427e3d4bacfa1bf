/*
 * Resolution modes; None is zero, the value of an unset field.
 */
namespace UnityEngine.UI.Extensions {
    public enum ResolutionMode {
        None,
        PerSegment,
        PerLine
    }
}
