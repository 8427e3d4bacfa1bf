/*
 * Windows sub-layers, implicitly numbered from Default at zero to EmotionsPanel at ten.
 */
namespace Base.UI
{
	public enum WindowsSubLayer
	{
		Default,
		Cards,
		Bank,
		Bubbles,
		Smiles,
		MoneyBet,
		ContextPokerMenu,
		CardEffects,
		BetPanel,
		InfoBubble,
		EmotionsPanel
	}
}
