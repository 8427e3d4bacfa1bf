/*
 * Plain data for a tutorial popup: its text, button label and state, placement and type.
 */
namespace DorbeRo.UI.Tutorial
{
    public class TutorialPopupEntity
    {
        public string Text;
        public string ButtonText;
        public bool ButtonEnabled;
        public PopupPosition Position;
        public PopupType Type;
    }
}
