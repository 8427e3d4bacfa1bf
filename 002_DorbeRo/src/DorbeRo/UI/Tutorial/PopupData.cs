/*
 * Holds the tutorial popup position and type enums; Top and Default are zero.
 */
namespace DorbeRo.UI.Tutorial {
    public enum PopupPosition {
        Top,
        Center,
        Bottom
    }

    public enum PopupType {
        Default,
        Small,
        Big,
        Clan
    }
}
