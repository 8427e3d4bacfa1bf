/*
 * Categories passed to Localize to pick a key group, such as tutorial, bank or hints.
 */
namespace DorbeRo.Managers
{
    public enum LocalesCategory
    {
        Default,
        BuyBooster,
        InfoPoints,
        Tutorial,
        PushNotifications,
        Bank,
        Hint,
        City,
        GameEvents,
        PrivacyPolicy,
        Languages,
        Clubs
    }
}
