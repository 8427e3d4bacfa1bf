/*
 * Window data for the promo pack window, adding nothing to SequenceWindowData.
 */
using Traveling.UI.Windows;

namespace DorbeRo.UI.Windows
{
	public class PromoPackWindowData : SequenceWindowData
	{
		public PromoPackWindowData()
		{
		}
	}
}
