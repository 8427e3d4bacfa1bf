/*
 * Holds a slot's booster item id and the callback that receives that id when an empty slot is
 * clicked.
 */
using System;
using DorbeRo.VO;
using DorbeRo.Enums;

namespace DorbeRo.UI.Windows
{
	public class HudBoosterItemVO : BaseDataVO
	{
		public GeneralItemId Item;
		public Action<GeneralItemId> BuyClick;

		public HudBoosterItemVO(GeneralItemId item, Action<GeneralItemId> buyClick)
		{
			Item = item;
			BuyClick = buyClick;
		}
	}
}
