/*
 * Fills the About window's labels with fixed texts, the player's device ID and the application
 * version each time it is shown; closing it returns to the Settings state instead of using the
 * base close behaviour.
 */
using TelreVex.MagicBakery;
using Localization;
using UnityEngine;

public class InformationPopup : BehaviourPopUp
{
    [SerializeField]
    private TMPro.TextMeshProUGUI _aboutLabel;
    [SerializeField]
    private TMPro.TextMeshProUGUI _IDLabel;
    [SerializeField]
    private TMPro.TextMeshProUGUI _CLTLabel;
    [SerializeField]
    private TMPro.TextMeshProUGUI _SRVLabel;
    [SerializeField]
    private TMPro.TextMeshProUGUI _CDNLabel;
    [SerializeField]
    private TMPro.TextMeshProUGUI _termsOfUseLabel;
    [SerializeField]
    private TMPro.TextMeshProUGUI _privacyPolicyLabel;
    [SerializeField]
    private TMPro.TextMeshProUGUI _copyrightLabel;

    private string _appVersion;

    public override void Show()
    {
        EnabledPopUp();
        base.Show();

        Initialize();
    }

    private void Initialize()
    {
        SetLocales();
    }

    private void SetLocales()
    {
        _aboutLabel.text = "About";
        _IDLabel.text = "ID: " + PlayerProgressManager.Instance.progress.deviceId;
        _CLTLabel.text = "CLT: " + Application.version;
        _SRVLabel.text = "SRV: REV-";
        _CDNLabel.text = "CDN:";
        _termsOfUseLabel.text = "Terms of use";
        _privacyPolicyLabel.text = "Privacy Policy";
        _copyrightLabel.text = string.Empty;
    }

    public void OnTermsOfUseClick()
    {
    }

    public void OnPrivacyPolicyClick()
    {
    }

    /// <summary>
    /// Builds and caches a version string from Application.version by dropping the last
    /// dot-separated token and appending ".0": "1.2.3" gives "1.2.0", and a version with no dot
    /// such as "5" gives "5.0".
    /// </summary>
    private string Version
    {
        get
        {
            if (string.IsNullOrEmpty(_appVersion))
            {
                var versionTokens = Application.version.Split('.');
                _appVersion = versionTokens[0];
                for (int i = 1; i < versionTokens.Length - 1; ++i)
                    _appVersion += "." + versionTokens[i];
                _appVersion += ".0";
            }
            return _appVersion;
        }
    }

    /// <summary>
    /// Does not call base.CloseButton; the popup is left by switching the state machine to
    /// Settings.
    /// </summary>
    public override void CloseButton()
    {
        StateManager.Instance.ChangeState(StateType.Settings);
    }

}
