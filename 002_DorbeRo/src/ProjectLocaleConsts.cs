/// <summary>
/// Project localization category names; Localize joins a category with a key, as in "Tutorial/key".
/// </summary>
public class ProjectLocaleConsts
{
	public const string INFO_POINTS_CATEGORY = "InfoPoints";
	public const string TUTORIAL_CATEGORY = "Tutorial";
	public const string PUSH_NOTIFICATIONS_CATEGORY = "PushNotifications";
	public const string BUY_BOOSTER_CATEGORY = "BuyBooster";
}
