/*
 * Decides whether a group of matched cubes is large enough to create a power-up, using the
 * per-power-up minimum and enabled flag in Config.MatchConfig.Powerups. The three booster item
 * counts are fixed values kept apart from that table and are only read back by their getters.
 */
using System.Collections.Generic;

namespace Match2.Services
{
    public class GameBoardConfigService : BaseService
    {
        private int _itemsCountForLineBooster = 5;
        private int _itemsCountForRangeBooster = 7;
        private int _itemsCountForColorBooster = 9;

        public GameBoardConfigService()
        {
        }

        public override void Dispose()
        {
            
        }
        
        /// <summary>
        /// True only when the entry is enabled and cubeCount reaches its min; the indexer lookup
        /// needs an entry for powerUp.
        /// </summary>
        public bool CanCretePowerup(PowerUp powerUp, int cubeCount)
        {
	        MatchConfig.MatchSetting powerUpLogic = Config.MatchConfig.Powerups[powerUp];
            if (cubeCount >= powerUpLogic.min && powerUpLogic.enabled)
                return true;
            return false;
        }

        public bool CanCreateAnyPowerup(int neighborsCount)
        {
	        foreach (KeyValuePair<PowerUp, MatchConfig.MatchSetting> powerUp in Config.MatchConfig.Powerups)
	        {
		        if (neighborsCount >= powerUp.Value.min && powerUp.Value.enabled)
		        {
			        return true;
		        }
	        }

	        return false;
        }
        
        /// <summary>
        /// Keeps the last enabled entry in enumeration order whose min is reached, so with mins 5,
        /// 7 and 9 enumerated in that order a count of 8 picks the second. If none qualifies it
        /// returns LinePowerUp.
        /// </summary>
        public PowerUp GetPowerup(int neighborsCount)
        {
	        PowerUp powerUp = PowerUp.LinePowerUp;
	        foreach (KeyValuePair<PowerUp,MatchConfig.MatchSetting> config in Config.MatchConfig.Powerups)
	        {
		        if (neighborsCount >= config.Value.min && config.Value.enabled)
		        {
			        powerUp = config.Key;
		        }
	        }

	        return powerUp;
        }
        
        public int GetItemsCountForLineBooster()
        {
            return _itemsCountForLineBooster;
        }

        public int GetItemsCountForRangeBooster()
        {
            return _itemsCountForRangeBooster;
        }

        public int GetItemsCountForColorBooster()
        {
            return _itemsCountForColorBooster;
        }
    }
}
