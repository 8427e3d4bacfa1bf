/*
 * Gradient direction and global or local mode; each enum defaults to its first member.
 */
namespace UnityEngine.UI.Extensions {
    public enum GradientDir {
        Vertical,
        Horizontal,
        DiagonalLeftToRight,
        DiagonalRightToLeft
    }

    public enum GradientMode {
        Global,
        Local
    }
}
