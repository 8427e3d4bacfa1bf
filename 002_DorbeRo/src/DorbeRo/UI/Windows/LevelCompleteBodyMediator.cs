/*
 * Mediator for the level-complete body. Mediate and UnMediate only defer to the base, so it stores
 * the view as Target and adds no behaviour of its own.
 */
using Base.Managers;
using TMPro;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.VO;

namespace DorbeRo.UI.Windows
{
    public class LevelCompleteBodyMediator : BaseMediatorWithData<LevelCompleteBodyView, LevelCompleteBodyVO>
    {
        [Injection.Inject]
        private ITBLocalizationManager _tbLocalizationManager = default;
        
        [Injection.Inject] 
        private IGameStateManager _gameStateManager = default;
        

        public override void Mediate(object value)
        {
            base.Mediate(value);

        }
        
        public override void UnMediate()
        {
            base.UnMediate();
        }
    }
}
