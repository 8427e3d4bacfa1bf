/*
 * Plain data holding the crown rush window's texts and timer visibility, applied together by the
 * view's SetData.
 */
namespace DorbeRo.UI.Windows
{
    public class CrownRushEntity
    {
        public string TitleLabel;
        public string DescriptionText;
        public bool TimerEnabled;
        public string TimerText;
        public string ContinueButtonText;
    }
}
