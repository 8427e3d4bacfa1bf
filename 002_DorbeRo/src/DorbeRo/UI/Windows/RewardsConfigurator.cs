/*
 * Maps reward item ids to sprite names and asks the injected sprite manager for the matching
 * sprite. The animator uses GetSprite when it fills an item view. The table is built once, in the
 * constructor.
 */
using System.Collections.Generic;
using UnityEngine;
using Base.Managers;
using DorbeRo.Enums;

namespace DorbeRo.UI.Windows
{
    public class RewardsConfigurator
    {
        /// <summary>
        /// Set by injection, so GetSprite works only after injection has run.
        /// </summary>
        [Injection.Inject] private ISpriteManager _spriteManager;

        private readonly Dictionary<GeneralItemId, string> _types = new Dictionary<GeneralItemId, string>();

        public RewardsConfigurator()
        {
            MapTypes();
        }

        private void MapTypes()
        {
            Map(GeneralItemId.Coin, "SHOP_COINS");
            Map(GeneralItemId.LineBooster, "SHOP_ROCKET");
            Map(GeneralItemId.BombBooster, "SHOP_BOMB");
            Map(GeneralItemId.ColorBombBooster, "SHOP_COMPASS");
            Map(GeneralItemId.ColorMagnet, "SHOP_MAGNET");
            Map(GeneralItemId.Eraser, "SHOP_HAMMER");
            Map(GeneralItemId.RollingPin, "SHOP_ROLLING");
            Map(GeneralItemId.InfinityLives, "SHOP_LIVE");
            Map(GeneralItemId.BoxOfSoda, "SHOP_BOX");
            Map(GeneralItemId.Ticket, "ICON_TICKET");
        }

        /// <summary>
        /// Overwrites an existing entry, so a repeated id keeps the last name mapped.
        /// </summary>
        private void Map(GeneralItemId type, string value)
        {
            if (_types.ContainsKey(type))
            {
                _types[type] = value;
            }
            else
            {
                _types.Add(type, value);
            }
        }

        /// <summary>
        /// Returns null for ids not in the table, for example InfinityBombBooster.
        /// </summary>
        public string GetName(GeneralItemId type)
        {
            return !_types.TryGetValue(type, out var result) ? null : result;
        }
        
        public AsyncSprite GetSprite(GeneralItemId type)
        {
            return _spriteManager.GetSprite(GetName(type), null);
        }
    }
}
