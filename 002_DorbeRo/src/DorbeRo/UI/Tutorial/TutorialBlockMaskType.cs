/*
 * Lists the tutorial block mask shapes: Circle, which is 0 and the default, or Rect.
 */
namespace DorbeRo.UI.Tutorial {
    public enum TutorialBlockMaskType {
        Circle,
        Rect
    }
}
