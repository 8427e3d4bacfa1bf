/*
 * Shows the popup for a newly discovered postcard on top of the info-point window base, filling
 * two extra labels with localized text. Close and back clicks on the view are routed to the
 * icon-close and icon-back handlers when SubscribeOnEvents runs.
 */
using Base.InfoPoint;
using Base.InfoPoint.Model;
using Base.Managers;
using Injection;
using DorbeRo;
using DorbeRo.Managers;

namespace Traveling.UI.Windows
{
    public class NewPostcardWindowMediator : InfoPointWindowMediator<NewPostcardWindowView, NewPostcardWindowData>
    {
        [Inject]
        private ISpriteManager _spriteManager;

        [Inject]
        private ITBLocalizationManager _localizationManager;

        public override void Mediate(object value)
        {
            base.Mediate(value);
            View.CLOSE_BUTTON_CLICK -= this.CloseByIconClick;
            View.BACK_BUTTON_CLICK -= this.BackByIconClick;
        }

        protected override void SubscribeOnEvents()
        {
            base.SubscribeOnEvents();
            View.CLOSE_BUTTON_CLICK += this.CloseByIconClick;
            View.BACK_BUTTON_CLICK += this.BackByIconClick;
        }

        protected override void UpdateView()
        {
            base.UpdateView();
            // The tap prompt comes from the Default category, while the achieved label uses the
            // InfoPoints category.
            Target.TapToCollectText = _localizationManager.Localize("InformationPointPopUpTap", LocalesCategory.Default);
            Target.PostcardAchievedText =
                _localizationManager.Localize("INFO_POINT_DISCOVER", LocalesCategory.InfoPoints);
        }

        protected override string GetFactText()
        {
            // Uses the same key as the achieved label, but looks it up in the Default category.
            return _localizationManager.Localize("INFO_POINT_DISCOVER",  LocalesCategory.Default);
        }
    }
}
