/*
 * Drives the retry window body: once its view and data are set, it spawns and animates a character
 * in the view, loads a booster item prefab and builds three booster mediators from it, decides
 * whether the watch-ads button is shown, and fills the button labels. The view is registered under
 * a UI link key while mediated. UnMediate tears down the booster mediators, unlinks the view and
 * despawns the character. Data must be assigned before Mediate, because Mediate reads the
 * animation type and the booster click callback from it.
 */
using System.Collections.Generic;
using Base.Managers;
using DorbeRo.Traveling.Managers.Ads;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;
using DorbeRo.VO;

namespace DorbeRo.Traveling.Windows
{
    public class LevelRetryBodyMediator : BaseMediatorWithData<LevelRetryBodyView, LevelRetryBodyVO>
    {
        [Injection.Inject]
        private IAdsManager _adsManager = default;
        
        [Injection.Inject]
        private ILivesManager _livesManager;
        
        [Injection.Inject]
        private ICharacterManager _characterManager = default;
        
        [Injection.Inject]
        private ILoadPrefabHelpManager _loadPrefabHelpManager = default;
        
        [Injection.Inject]
        private ITBLocalizationManager _tbLocalizationManager = default;
        
        [Injection.Inject]
        private UILinkStorageManager _uiLinkStorageManager = default;
        
        private List<BoosterItemMediator> _boosterItemMediators;
        private List<BoosterItemVO> _boosterItemVos;
        
        private const float AttractBombStartDelay = 0.5f;
        private const float AttractCompassStartDelay = 0.8f;
        private const float AttractLineBoosterStartDelay = 1.1f;
        
        public override void Mediate(object value)
        {
            // Sets Target first, because every later step in Mediate reads it.
            base.Mediate(value);
            
            // Created before the prefab load starts, so the completion callback has a list to add
            // to even if it runs during LoadPrefab.
            _boosterItemMediators = new List<BoosterItemMediator>();
            
            _loadPrefabHelpManager.LoadPrefab("ITEM - BOOSTER",
                BoosterLoadComplete);

            _characterManager.Spawn(new Vector2(0, -380),Target.CharacterContainer);
            _characterManager.PlayAnimation(Data.characterAnimationType);
            
            UpdateWatchAdsButton();
            UpdateLocales();
            
            _uiLinkStorageManager.Link(UILinkKey.LevelStart_Body, Target);
        }

        public void UpdateWatchAdsButton()
        {
            // Shown only when the player has no lives, lives are not unlimited and the retry ad
            // placement is available. For example, zero lives with an available placement shows
            // it, but unlimited lives hides it regardless of the placement.
            Target.WatchAdsButtonEnabled = _livesManager.IsNoLives 
                                           && !_livesManager.IsUnlimitedLives
                                           && _adsManager.IsPlacementAvailable(AdsPlacementId.LevelRetry);
        }
        
        private void UpdateLocales()
        {
            Target.RetryButtonText = _tbLocalizationManager.Localize("Retry");
            Target.WatchAdsButtonText = "+" + 1;
        }
        
        private void BoosterLoadComplete(MVC.Unity.PrefabResult result)
        {
            _boosterItemVos = new List<BoosterItemVO>
            {
                new BoosterItemVO(GeneralItemId.LineBooster, Data.boosterBuyClick, AttractLineBoosterStartDelay),
                new BoosterItemVO(GeneralItemId.BombBooster, Data.boosterBuyClick, AttractBombStartDelay),
                new BoosterItemVO(GeneralItemId.ColorBombBooster, Data.boosterBuyClick, AttractCompassStartDelay)
            };

            
            // Three iterations match the three entries built above, and each created view is
            // attached to the booster panel through Target.AddToPanel.
            for (int i = 0; i < 3; i++)
            {
                var mediator =
                    _loadPrefabHelpManager.InitView<BoosterItemMediator, BoosterItemView,
                        BoosterItemVO>(result, Target.AddToPanel, null, _boosterItemVos[i]);
                _boosterItemMediators.Add(mediator);    
            }
        }

        public override void UnMediate()
        {
            base.UnMediate();

            // If the prefab has not finished loading yet, the list is still empty and this loop
            // does nothing.
            foreach (var mediator in _boosterItemMediators)
            {
                mediator.UnMediate();
            }
            
            _uiLinkStorageManager.Unlink(UILinkKey.LevelStart_Body);
            _characterManager.Despawn();
        }
    }
}
