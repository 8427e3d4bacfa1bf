/*
 * Selects a color channel: R, G, B, A, or hue, saturation and value.
 */
namespace UnityEngine.UI.Extensions.ColorPicker {
    public enum ColorValues {
        R,
        G,
        B,
        A,
        Hue,
        Saturation,
        Value
    }
}
