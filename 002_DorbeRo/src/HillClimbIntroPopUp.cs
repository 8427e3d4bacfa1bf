/*
 * Shows the hill-climb intro window, fills its three labels with localized text and keeps them
 * current while enabled by subscribing to the locale-change event; the continue button closes the
 * window and starts hill-climb play.
 */
using EasyMobile;
using ExtensionMethods;
using Localization;
using UI.Popups;
using UnityEngine;

public class HillClimbIntroPopUp : BehaviourPopUp
{
    [SerializeField]
    private TMPro.TextMeshProUGUI _popUpTitle;
    [SerializeField]
    private TMPro.TextMeshProUGUI _popUpMessage;
    [SerializeField]
    private TMPro.TextMeshProUGUI _continueButton;

    public override void Show()
    {
        AnalyticService.WindowOpen(AnalyticsConstantEvents.Locations.HillClimbIntro.ToString(), string.Empty);
        EnabledPopUp();
        base.Show();
        // Labels are filled after base.Show, and filled again by UpdateLocales whenever the locale
        // changes while the popup is enabled.
        UpdateLocales();
    }

    private void UpdateLocales()
    {
        _popUpTitle.text = "ChristmasHillClimbIntroTitle".Localize(LocalesCategory.GameEvents);
        _popUpMessage.text = "ChristmasHillClimbIntroDescription".Localize(LocalesCategory.GameEvents);
        _continueButton.text = "Play".Localize();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        LocaleManager.Instance.OnLocaleChangedEvent += UpdateLocales;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        LocaleManager.Instance.OnLocaleChangedEvent -= UpdateLocales;
    }

    public void ContinueButtonPressed()
    {
        CloseButton();

        // Inside a hill-climb game the saved hill-climb level is loaded directly; otherwise a load
        // of the hill-climb scene is attempted.
        if (HillClimbManager.IsHillClimbGame)
            HillClimbManager.LoadLevel(PlayerProgressManager.Instance.progress.hcProgress.hcLevel);
        else
            HillClimbManager.TryLoadHillClimbScene();
    }
}
