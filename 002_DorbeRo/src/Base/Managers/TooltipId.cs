/*
 * Tooltip ids with explicit values; Undefined is 0, the default for an unset TooltipId.
 */
namespace Base.Managers
{
	public enum TooltipId
	{
		Undefined = 0,

		BuildShortInfo              = 1,
		BuildShortInfoDecor         = 2,
		Coin                        = 3,
		CoinAnimation               = 4,
		BuildingsButtons            = 5,
		QuestRewardAnimation        = 6,
		QuestBuildingRewardAnimation = 7
	}
}
