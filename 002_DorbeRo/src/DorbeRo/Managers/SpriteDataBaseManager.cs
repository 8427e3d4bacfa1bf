/*
 * Maps item kinds to shop sprites, fetched from the injected sprite manager by fixed resource
 * keys. GetStuffImage translates bank product types into item ids and delegates to
 * GetGeneralItemImage, so each sprite key appears in one switch only. Both methods return null for
 * any value they do not list, and callers must handle that.
 */
using Injection;
using Traveling.Managers.Purchasing.Common;
using UnityEngine;
using DorbeRo.Enums;

namespace DorbeRo.Managers
{
	public class SpriteDataBaseManager : ISpriteDataBaseManager
	{
		[Inject] Base.Managers.ISpriteManager _spriteManager;
		
		#region ISpriteDataBaseManager implementation

		public AsyncSprite GetGeneralItemImage(GeneralItemId stuffType)
		{
			switch (stuffType)
			{
				case GeneralItemId.Coin:					
					return _spriteManager.GetSprite("SHOP_COINS");
				// Regular and infinity versions of a booster share one sprite key.
				case GeneralItemId.LineBooster:
				case GeneralItemId.InfinityLineBooster:
					return _spriteManager.GetSprite("SHOP_ROCKET");
				case GeneralItemId.BombBooster:
				case GeneralItemId.InfinityBombBooster:
					return _spriteManager.GetSprite("SHOP_BOMB");
				case GeneralItemId.ColorBombBooster:
				case GeneralItemId.InfinityColorBombBooster:
					return _spriteManager.GetSprite("SHOP_COMPASS");
				case GeneralItemId.Eraser:
					return _spriteManager.GetSprite("SHOP_HAMMER");
				case GeneralItemId.ColorMagnet:
					return _spriteManager.GetSprite("SHOP_MAGNET");
				case GeneralItemId.RollingPin:
					return _spriteManager.GetSprite("SHOP_ROLLING");
				case GeneralItemId.BoxOfSoda:
					return _spriteManager.GetSprite("SHOP_BOX");
				case GeneralItemId.InfinityLives:
					return _spriteManager.GetSprite("SHOP_LIVE");
				// Any id not listed above, for example one added to the enum later, yields null.
				default:
					return null;
			}
		}

		public AsyncSprite GetStuffImage(BankProductItem.EStuffType stuffType)
		{
			switch (stuffType)
			{
				// Only base item ids are used here, so the infinity booster cases above are not
				// reached through bank products.
				case BankProductItem.EStuffType.Coins:
					return GetGeneralItemImage(DorbeRo.Enums.GeneralItemId.Coin);
				case BankProductItem.EStuffType.Rocket:
					return GetGeneralItemImage(DorbeRo.Enums.GeneralItemId.LineBooster);
				case BankProductItem.EStuffType.Bomb:
					return GetGeneralItemImage(DorbeRo.Enums.GeneralItemId.BombBooster);
				case BankProductItem.EStuffType.Compass:
					return GetGeneralItemImage(DorbeRo.Enums.GeneralItemId.ColorBombBooster);
				case BankProductItem.EStuffType.Hammer:
					return GetGeneralItemImage(DorbeRo.Enums.GeneralItemId.Eraser);
				case BankProductItem.EStuffType.ColorMagnet:
					return GetGeneralItemImage(DorbeRo.Enums.GeneralItemId.ColorMagnet);
				// The bank and item names differ here, and this pairing alone decides the picture:
				// a CrossFireworks product shows SHOP_ROLLING and a RocketMaker product shows
				// SHOP_BOX.
				case BankProductItem.EStuffType.CrossFireworks:
					return GetGeneralItemImage(DorbeRo.Enums.GeneralItemId.RollingPin);
				case BankProductItem.EStuffType.RocketMaker:
					return GetGeneralItemImage(DorbeRo.Enums.GeneralItemId.BoxOfSoda);
				case BankProductItem.EStuffType.EndlessLife:
					return GetGeneralItemImage(DorbeRo.Enums.GeneralItemId.InfinityLives);
				default:
					return null;
			}
		}

		#endregion
	}
}
