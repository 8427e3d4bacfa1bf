/*
 * Loads a level's config JSON from local data. The path is built from the base class's directory
 * and file-name format filled in with the level number.
 */
using Match2.Services;
using MVC.Managers;
using DorbeRo.Managers;

namespace Traveling.Match2.Services
{
    public class TravelingLevelConfigService : LevelConfigService
    {
        private readonly LocalDataManager _localDataManager = new LocalDataManager();
        
        protected override string GetConfigJson(int levelNumber)
        {
            var address = LEVEL_CONFIGS_DIRECTORY_PATH + string.Format(LEVEL_CONFIG_FILE_NAME, levelNumber);
            var configJson = _localDataManager.LoadData(address);

            return configJson;
        }
    }
}
