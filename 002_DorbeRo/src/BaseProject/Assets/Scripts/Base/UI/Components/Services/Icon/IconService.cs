/*
 * Resolves UI icon sprites through the injected sprite manager. Two switch tables map general item
 * IDs to sprite keys, one for an outline style and one for the plain icon. A third method builds a
 * key from the episode that a map level belongs to.
 */
using System;
using UnityEngine;
using Base.Managers;
using Injection;
using DorbeRo.Enums;
using Traveling.Managers.Map;
using Context;

namespace BaseProject.Assets.Scripts.Base.UI.Components.Services.Icon
{
    public class IconService : IIconService
    {
        [Inject] private ISpriteManager _spriteManager;
        [Inject] private IMapMetaManager _mapMetaManager;
        [Inject] private IMapProgressManager _mapProgressManager;

        public AsyncSprite GetGeneralItemIconOutline(GeneralItemId item)
        {
        	switch(item)
        	{
				case GeneralItemId.Coin:
					return _spriteManager.GetSprite("SHOP_COINS");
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
				// Each infinity booster shares its sprite with the matching plain booster, and
				// GetGeneralItemIcon below repeats the same pairing.
				case GeneralItemId.LineBooster:
				case GeneralItemId.InfinityLineBooster:
					return _spriteManager.GetSprite("SHOP_ROCKET");
				case GeneralItemId.BombBooster:
				case GeneralItemId.InfinityBombBooster:
					return _spriteManager.GetSprite("SHOP_BOMB");
				case GeneralItemId.ColorBombBooster:
				case GeneralItemId.InfinityColorBombBooster:
					return _spriteManager.GetSprite("SHOP_COMPASS");
        	}
            
            // Any ID without a case, such as GeneralItemId.Spin or GeneralItemId.PaidSpin, reaches
            // this line, so callers get null rather than an exception and must handle a missing
            // icon.
            return null;
        }

        public AsyncSprite GetGeneralItemIcon(GeneralItemId item)
        {
            switch(item)
			{
				case GeneralItemId.Coin:
					return _spriteManager.GetSprite("ICON_COIN_BIG");
				case GeneralItemId.Eraser:
					return _spriteManager.GetSprite("ICON_HAMMER");
				case GeneralItemId.ColorMagnet:
					return _spriteManager.GetSprite("ICON_MAGNET");
				case GeneralItemId.RollingPin:
					return _spriteManager.GetSprite("ICON_ROLLING");
				case GeneralItemId.BoxOfSoda:
					return _spriteManager.GetSprite("ICON_BOX");
				case GeneralItemId.InfinityLives:
					return _spriteManager.GetSprite("ICON_LIVES");
				case GeneralItemId.LineBooster:
				case GeneralItemId.InfinityLineBooster:
					return _spriteManager.GetSprite("ICON_LINE");
				case GeneralItemId.BombBooster:
				case GeneralItemId.InfinityBombBooster:
					return _spriteManager.GetSprite("ICON_BOMB");
				case GeneralItemId.ColorBombBooster:
				case GeneralItemId.InfinityColorBombBooster:
					return _spriteManager.GetSprite("ICON_COMPASS");
			}
            
            return null;
        }

        /// <summary>
        /// Finds the episode progress holding the level's index, then that episode's meta by ID. It
        /// appends the meta's CactusPostfix to "Target" plus the text of ElementTypes.DropElement.
        /// The whole key is uppercased, so the postfix's case in the meta does not change the
        /// sprite found.
        /// </summary>
        public AsyncSprite GetCactusItemIcon(MapPointProgress level)
        {
            var episodeProgress = _mapProgressManager.GetEpisodeByLevelIndex(level.LevelIndex);
            var episodeMeta = _mapMetaManager.GetEpisodeById(episodeProgress.Id);
            var postfix = episodeMeta.CactusPostfix;
            
            string path = "Target" + Match2.Data.ElementTypes.DropElement;
            path += postfix;

            return _spriteManager.GetSprite(path.ToUpper());
        }
    }
}
