/*
 * Drives the star-chest pop-up: it fills the view with localized texts and the current star
 * progress, shows an animated character, and on Continue sends the player to the level-start
 * window for their current level. The Continue handler lives from Mediate to UnMediate. The star
 * and localization change handlers live only from ShowStart to HideEnd, so changes redraw the view
 * only while it is shown.
 */
using Base.Managers;
using Injection;
using Traveling.Managers.Map;
using Traveling.UI.Windows;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.Utils;
using Object = System.Object;

// ReSharper disable once CheckNamespace
namespace DorbeRo.UI.Windows
{
    public class StarChestWindowMediator : BaseWindowMediator<StarChestWindowView, WindowData>
    {
        [Inject] private ITBLocalizationManager _localizationManager;
        [Inject] private IStarChestManager _starChestManager;
        [Inject] private ICharacterManager _characterManager;
        [Inject] private IMapManager _mapManager;
        [Inject] private IMatch2Bridge _match2Bridge;
        [Inject] private IPlayerManager _playerManager;
        
        public override void Mediate(Object value)
        {
            base.Mediate(value);
            Target.CONTINUE += OnContinueClick;
        }

        public override void UnMediate()
        {
            base.UnMediate();
            Target.CONTINUE -= OnContinueClick;
        }
        
        public override void ShowStart()
        {
            base.ShowStart();
            // Subscribing before the first SetValues and SetLocalizations calls lets later changes
            // redraw the same fields; HideEnd removes both handlers again.
            _starChestManager.OnChange += SetValues;
            _localizationManager.OnChange += SetLocalizations;
            
            SetLocalizations();
            SetValues();
        }

        public override void HideEnd()
        {
            base.HideEnd();
            _starChestManager.OnChange -= SetValues;
            _localizationManager.OnChange -= SetLocalizations;
            _characterManager.Despawn();
        }

        private void SetLocalizations()
        {
            Target.TitleLabel = _localizationManager.Localize("StarChestPopUpTitle", LocalesCategory.Default);
            Target.DescriptionText = _localizationManager.Localize("StarChestPopUpMessage", LocalesCategory.Default);
            Target.ContinueButtonText = _localizationManager.Localize("StarChestPopUpContinue", LocalesCategory.Default);
        }

        private void SetValues()
        {
            // Progress is the count within the current chest: 23 total stars with 10 needed gives
            // 3, the text "3/10" and a slider value of 0.3. A NeedStars of zero gives "0/0" and 0
            // instead of dividing by zero.
            var progress = _starChestManager.NeedStars != 0 ? _starChestManager.TotalStars % _starChestManager.NeedStars : 0;
            var total = _starChestManager.NeedStars;
            var value = total != 0 ? (float) progress / total : 0;
            
            Target.SliderText = progress + "/" + total;
            Target.SliderValue = value;
            // SetValues also runs on every star change, so the character is spawned and its
            // animation replayed each time; HideEnd despawns it.
            _characterManager.Spawn(new UnityEngine.Vector3(0, -380, 0), Target.CharacterContainer, 1);
            _characterManager.PlayAnimation(CharacterAnimationType.StarChest);
            Target.ContinueButtonInteractable = true;
        }

        private void OnContinueClick()
        {
            // Disabling the button stops a second click from opening the level-start window twice;
            // SetValues turns it back on.
            Target.ContinueButtonInteractable = false;
            CloseByIconClick();
            _match2Bridge.Match2SelectedIndex = _playerManager.Level;
            WindowManager.Open(WindowId.LEVEL_START, null);
        }   
        
        /// <summary>
        /// Left empty so tapping the background does not close the pop-up.
        /// </summary>
        public override void BackgroundClick()
        {
        }
    }
}
