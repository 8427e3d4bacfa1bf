/*
 * Prepares the Match2 level module before play. Execute sets its global configuration, points it
 * at the player's current level and then completes synchronously.
 */
using Injection;
using Match2;
using Match2.Services;
using Managers;
using UnityEngine;
using DorbeRo.Managers;

namespace Traveling.Enumerators.Initial
{
    public class PreloadMatch2Task : AsyncTaskBase
    {
        private readonly ITimer _timeManager;
        private readonly LoadBundlesController _loadBundles;
        private readonly PreloaderManager _preloaderManager;
        private readonly IPlayerManager _playerManager;
        private readonly IMatch2Bridge _match2Bridge;
        private int _times;

        public PreloadMatch2Task(IInjector injector)
        {
            _timeManager = injector.Get<ITimer>();
            _loadBundles = injector.Get<LoadBundlesController>();
            _preloaderManager = injector.Get<PreloaderManager>();
            _playerManager = injector.Get<IPlayerManager>();
            _match2Bridge = injector.Get<IMatch2Bridge>();
        }

        protected override void Execute()
        {
            base.Execute();
            // These settings go through type-level members and the LevelConfigService singleton,
            // so they stay in force after this task ends.
            Match2Events.AutoIncrement = false;
            Config.SetLeftUpPosField(new Vector2(-5.1f, 3.7f));
            // Level config files are looked up in a folder named Json, loaded through Unity
            // Resources.
            LevelConfigService.Instance.SetLevelConfigDirectoryPath("Json", DirectoryLoad.Resources);

            // The selected Match2 index is taken directly from the player's level. For example,
            // level 12 selects index 12.
            _match2Bridge.Match2SelectedIndex = _playerManager.Level;
            IsCompleted = true;
        }

        private void OnOneSecondTick()
        {
            if (_times > 0 && _times % 5 == 0)
            {
                _loadBundles.FakeLoadBundle();
                _preloaderManager.SetValue(_times * 2);
            }

            _times++;

            if (_loadBundles.LoadedBundles == 10)
            {
                _timeManager.TICK -= OnOneSecondTick;
                IsCompleted = true;
            }
        }
    }
}
