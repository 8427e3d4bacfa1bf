/*
 * Builds the top strip of the main HUD from three prefabs (life, coins and settings). Each
 * instance goes into its own container on MainHUDTopPanelView and is driven by its own child
 * mediator. Mediate requests all three prefabs, and each may load at once or later, so a child
 * mediator stays null until its prefab has loaded. Show, Hide and UnMediate first run the base
 * behaviour and then forward to whichever children exist. The life and settings views are also
 * registered with _uiLinkStorageManager under their UILinkKey values; the coins view is not.
 */
namespace DorbeRo.UI.HUD
{
    using System;
    using Base.UI;
    using Base.Managers;
    using MVC.Unity;
    using Injection;

    public class MainHUDTopPanelMediator : BaseHudMediator<MainHUDTopPanelView>
    {
        #region Injections

        [Inject]
        private PrefabManager _prefabManager;

        [Inject]
        private IInjector _injector;

        [Inject]
        private UILinkStorageManager _uiLinkStorageManager;

        #endregion

        #region Private Fields

        /// <summary>
        /// Each stays null until the matching prefab callback runs, which is why every use below is
        /// null-checked.
        /// </summary>
        private LifePanelMediator _lifePanelMediator;
        private CoinsPanelMediator _coinsPanelMediator;
        private SettingsPanelMediator _settingsPanelMediator;

        #endregion


        #region Public Implementation

        public override void Mediate(object value)
        {
            base.Mediate(value);

            // Each request may finish inside this call or later through the prefab's COMPLETE
            // event. A later request can therefore finish before an earlier one, so the children
            // are not guaranteed to be created in this order.
            LoadPrefab("LIVE - PANEL", InitLivePanel);
            LoadPrefab("COINS - PANEL", InitCoinsView);
            LoadPrefab("BUTTON - SETTINGS", InitSettingsView);
        }

        public override void UnMediate()
        {
            base.UnMediate();

            // Children are torn down in the reverse of the order they are requested in Mediate; a
            // child whose prefab has not loaded yet is skipped.
            if (_settingsPanelMediator != null)
            {
                _settingsPanelMediator.UnMediate();
            }
            
            if (_coinsPanelMediator != null)
            {
                _coinsPanelMediator.UnMediate();
            }

            if (_lifePanelMediator != null)
            {
                _lifePanelMediator.UnMediate();
            }
        }

        public override void Show()
        {
            base.Show();

            Target.Show();

            if (_settingsPanelMediator != null)
            {
                _settingsPanelMediator.Show();
            }

            if (_coinsPanelMediator != null)
            {
                _coinsPanelMediator.Show();
            }

            if (_lifePanelMediator != null)
            {
                _lifePanelMediator.Show();
            }
        }

        public override void Hide()
        {
            base.Hide();

            Target.Hide();

            if (_settingsPanelMediator != null)
            {
                _settingsPanelMediator.Hide();
            }

            if (_coinsPanelMediator != null)
            {
                _coinsPanelMediator.Hide();
            }

            if (_lifePanelMediator != null)
            {
                _lifePanelMediator.Hide();
            }
        }

        #endregion

        #region Private Implementation

        /// <summary>
        /// Instantiates the life prefab into the view's life container and builds its mediator. The
        /// mediator is injected so its [Inject] fields are set before Mediate runs, then it
        /// mediates the LifePanelView found on the instance.
        /// </summary>
        private void InitLivePanel(PrefabResult result)
        {
            var item = result.Instantiate();
            Target.AddLife(item);

            var comp = item.GetComponent<LifePanelView>();
            _lifePanelMediator = new LifePanelMediator();
            _injector.Inject(_lifePanelMediator);
            _lifePanelMediator.Mediate(comp);

            _uiLinkStorageManager.Link(UILinkKey.BaseHudTopPanel_Lives, comp);
        }

        /// <summary>
        /// Same steps as InitLivePanel for the coins panel, but without a UI link registration.
        /// </summary>
        private void InitCoinsView(PrefabResult result)
        {
            var item = result.Instantiate();
            Target.AddCoins(item);

            var comp = item.GetComponent<CoinsPanelView>();
            _coinsPanelMediator = new CoinsPanelMediator();
            _injector.Inject(_coinsPanelMediator);
            _coinsPanelMediator.Mediate(comp);
        }

        /// <summary>
        /// Same steps again for the settings button, which is also linked under
        /// UILinkKey.BaseHudTopPanel_Settings.
        /// </summary>
        private void InitSettingsView(PrefabResult result)
        {
            var item = result.Instantiate();
            Target.AddSettings(item);

            var comp = item.GetComponent<SettingsPanelView>();
            _settingsPanelMediator = new SettingsPanelMediator();
            _injector.Inject(_settingsPanelMediator);
            _settingsPanelMediator.Mediate(comp);

            _uiLinkStorageManager.Link(UILinkKey.BaseHudTopPanel_Settings, comp);
        }

        /// <summary>
        /// Runs callback immediately when the prefab is already loaded; otherwise it subscribes
        /// callback to COMPLETE so it runs when loading finishes.
        /// </summary>
        private void LoadPrefab(string prefabName, Action<PrefabResult> callback)
        {
            var prefabResult = _prefabManager.Get(prefabName, false, PrefabPriority.Normal);

            if (prefabResult.IsCompleted)
            {
                callback(prefabResult);
            }
            else
            {
                prefabResult.COMPLETE += callback;
            }
        }

        #endregion
    }
}
