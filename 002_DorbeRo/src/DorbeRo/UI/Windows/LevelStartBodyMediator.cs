/*
 * Drives the level-start body. Mediate binds three booster mediators to booster views already
 * placed in the view, registers the view under a UI link key, and shows the earned star count. It
 * also listens for the view's show-end signal so it can start the powerups tutorial when that
 * tutorial is current. Show and Hide spawn and despawn the character separately from Mediate, and
 * Show needs Target and Data to be set first. UnMediate detaches the show-end handler, tears down
 * the booster mediators and unlinks the view.
 */
using System.Collections.Generic;
using Base.Managers;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.VO;

namespace DorbeRo.UI.Windows
{
    public class LevelStartBodyMediator : BaseMediatorWithData<LevelStartBodyView, LevelStartBodyVO>
    {
        [Injection.Inject]
        private Injection.IInjector _injector = default;

        [Injection.Inject]
        private IMatch2Bridge _match2Bridge = default;

        [Injection.Inject]
        private ICharacterManager _characterManager = default;

        [Injection.Inject] 
        private IMapTutorialManager _mapTutorialManager = default;
        
        [Injection.Inject]
        private UILinkStorageManager _uiLinkStorageManager = default;
        
        private List<BoosterItemMediator> _boosterItemMediators;
        private List<BoosterItemVO> _boosterItemVos;
        private const float AttractBombStartDelay = 0.5f;
        private const float AttractCompassStartDelay = 0.8f;
        private const float AttractLineBoosterStartDelay = 1.1f;
        
        
        public override void Mediate(object value)
        {
            base.Mediate(value);
            _boosterItemMediators = new List<BoosterItemMediator>();
            Target.ShowEnd += OnShowEnd;
            // Called directly with no prefab result, because the booster views come from
            // Target.BoosterItemViews rather than from a load.
            BoosterLoadComplete();
            _uiLinkStorageManager.Link(UILinkKey.LevelStart_Body, Target);
            EnableStars();
        }

        protected virtual void OnShowEnd()
        {
            var tutorialId = _mapTutorialManager.GetCurrentTutorial();
            // Only the powerups tutorial is started from here; any other current tutorial is left
            // alone.
            if (tutorialId == TutorialIDS.Powerups)
            {
                _mapTutorialManager.StartTutorial();
            }
        }
    
        public void Show()
        {
            _characterManager.Spawn(new Vector2(0, -380),Target.CharacterContainer);
            _characterManager.PlayAnimation(Data.CharcterAnimationType);
        }

        public void Hide()
        {
            _characterManager.Despawn();
        }
        
        protected virtual void EnableStars()
        {
            // Shows as many stars as the current level progress records, and the view hides the
            // rest.
            Target.EnableStarts(_match2Bridge.LevelProgress.StarsCount);
        }

        private void BoosterLoadComplete(MVC.Unity.PrefabResult result = null)
        {
            _boosterItemVos = new List<BoosterItemVO>
            {
                new BoosterItemVO(GeneralItemId.LineBooster, Data.BoosterBuyClick, AttractLineBoosterStartDelay),
                new BoosterItemVO(GeneralItemId.BombBooster, Data.BoosterBuyClick, AttractBombStartDelay),
                new BoosterItemVO(GeneralItemId.ColorBombBooster, Data.BoosterBuyClick, AttractCompassStartDelay)
            };

            // Needs at least three entries in Target.BoosterItemViews, one per VO, matched by
            // index.
            for (int i = 0; i < _boosterItemVos.Count; i++)
            {
                var mediator = new BoosterItemMediator();
                // Dependencies and Data are set before Mediate, so both are in place when it runs.
                _injector.Inject(mediator);
                var view = Target.BoosterItemViews[i];
                mediator.Data = _boosterItemVos[i];
                mediator.Mediate(view);
                _boosterItemMediators.Add(mediator);
            }
        }

        public override void UnMediate()
        {
            base.UnMediate();
            
            Target.ShowEnd -= OnShowEnd;

            foreach (var mediator in _boosterItemMediators)
            {
                mediator.UnMediate();
            }
            
            _uiLinkStorageManager.Unlink(UILinkKey.LevelStart_Body);
        }
    }
}
