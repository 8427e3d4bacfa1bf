/*
 * Sets the skins for the two drop element types from the episode of the currently selected level.
 * It reads the bridge's Match2SelectedIndex, gets that map point, finds its episode progress and
 * then the matching episode meta. It appends the meta's CactusPostfix to each element type name.
 * The work runs synchronously, and the task completes inside Execute.
 */
using Injection;
using Match2;
using Match2.Data;
using System.Collections.Generic;
using Tasks;
using Traveling.Enumerators;
using Traveling.Managers.Map;
using DorbeRo.Managers;

namespace Traveling.Tasks.Game
{
    public class SetCactusSkinTask : AsyncTaskBase
    {
        private IMapProgressManager _mapProgressManager;
        private IMapMetaManager _mapMetaManager;
        private IMatch2Bridge _match2Bridge;

        public SetCactusSkinTask(IInjector injector)
        {
            _mapProgressManager = injector.Get<IMapProgressManager>();
            _mapMetaManager = injector.Get<IMapMetaManager>();
            _match2Bridge = injector.Get<IMatch2Bridge>();
        }

        protected override void Execute()
        {
            // The bridge's current index is read here, which is why RestartRegularGameTask adds
            // this step after the one that calls OnRestartCurrentLevel.
            var level = _mapProgressManager.GetPoint(_match2Bridge.Match2SelectedIndex);
            SetCactusSkin(level);
            IsCompleted = true;
        }

        private void SetCactusSkin(MapPointProgress level)
        {
            // The episode is found from the point's LevelIndex, and the meta is then found by the
            // episode Id.
            MapEpisodeProgress episode = _mapProgressManager.GetEpisodeByLevelIndex(level.LevelIndex);
            MapEpisodeMeta meta = _mapMetaManager.GetEpisodeById(episode.Id);
            string cactusPostfix = meta.CactusPostfix;
            // Example: if the postfix were "Red", BigDropElement would map to "bigdropelementred",
            // because the enum name and postfix are joined before ToLower.
            var skinList = new Dictionary<ElementTypes, string>
            {
                { ElementTypes.BigDropElement, (ElementTypes.BigDropElement + cactusPostfix).ToLower() },
                { ElementTypes.DropElement, (ElementTypes.DropElement + cactusPostfix).ToLower() },
            };
            Config.SetSkinList(skinList);
        }
    }
}
