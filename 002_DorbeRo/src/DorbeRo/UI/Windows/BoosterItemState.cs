/*
 * Lists six booster item states; Selected is 0 and therefore the default value.
 */
namespace DorbeRo.UI.Windows
{
	public enum BoosterItemState
	{
		Selected,
		NotSelected,
		Empty,
		Unlimited,
		Closed,
		Undefined
	}
}
