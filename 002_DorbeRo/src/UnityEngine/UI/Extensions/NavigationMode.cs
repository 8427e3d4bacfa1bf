/*
 * Two navigation modes; Auto is zero, so it is the default.
 */
namespace UnityEngine.UI.Extensions {
    public enum NavigationMode
 {
        Auto,
        Manual
    };
}
