/*
 * Right icon column of the main HUD. It binds the star chest and crown rush icons and always
 * places the star chest first. Removed icons are taken out of the view and passed to the UI pool.
 */
using Base.Managers;
using Injection;
using System;
using Traveling.UI.Components;
using Traveling.UI.HUD;
using Traveling.UI.Windows;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Traveling.UI.HUD;

namespace DorbeRo.UI.HUD
{
    public sealed class MainHUDRightPanelMediator : BaseHUDIconsPanelMedator<MainHUDRightPanelView>
    {
        [Inject]
        private UIPoolComponent _uiPool;
        public override void Mediate(object value)
        {
            base.Mediate(value);


            Bind<StarChestPanelView, StarChestPanelMediator, IStarChestManager>("BUTTON - CHESTSTAR", UILinkKey.BaseHudRightPanel_StarChest);
            Bind<BaseUIIconView, CrownRushPanelMediator, ICrownRushManager>("BUTTON - BASEUIICON - SMALL", UILinkKey.BaseHudRightPanel_CrownRush);
        }

        /// <summary>
        /// Only the star chest view type goes to the front of the column; every other icon is
        /// appended at the end.
        /// </summary>
        protected override void AddSubPanel(GameObject panel, Type viewType)
        {
            Target.AddIcon(panel, viewType == typeof(StarChestPanelView));
        }

        protected override void RemoveSubPanel(GameObject panel, Type viewType)
        {
            Target.RemoveIcon(panel);
            _uiPool.Retrieve(panel);
        }
    }
}
