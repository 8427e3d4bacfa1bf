/*
 * Left icon column of the main HUD. It binds five icon kinds, each to its manager interface,
 * prefab id and link key. Bound icons are added at the end of the view, and on removal they are
 * taken out and passed to the UI pool.
 */
using Base.Managers;
using Injection;
using System;
using Traveling.UI.Components;
using Traveling.UI.Windows;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Traveling.TreasureChest;
using DorbeRo.Traveling.UI.HUD;

namespace DorbeRo.UI.HUD
{
    public sealed class MainHUDLeftPanelMediator : BaseHUDIconsPanelMedator<MainHUDLeftPanelView>
    {
        [Inject]
        private UIPoolComponent _uiPool;
        public override void Mediate(object value)
        {
            base.Mediate(value);


            // Bind order decides the order of icons that are available during Mediate. Icons that
            // become available later are appended after them. Four kinds share one small icon
            // prefab, each with its own mediator.
            Bind<PostcardPanelView, PostcardPanelMediator, IPostcardManager>("BUTTON - POSTCARDS", UILinkKey.BaseHudLeftPanel_PostCards);
            Bind<BaseUIIconView, TreasureChestPanelMediator, ITreasureChestManager>("BUTTON - BASEUIICON - SMALL", UILinkKey.BaseHudLeftPanel_TreasureChest);
            Bind<BaseUIIconView, global::Traveling.HillClimb.HillClimbPanelMediator, global::Traveling.HillClimb.IHillClimbManager>("BUTTON - BASEUIICON - SMALL", UILinkKey.BaseHudLeftPanel_HillClimb);
            Bind<BaseUIIconView, PromoPackPanelMediator, IPromoPackManager>("BUTTON - BASEUIICON - SMALL", UILinkKey.BaseHudLeftPanel_PromoPack);
            Bind<BaseUIIconView, TopScoresPanelMediator, ITopScoresManager>("BUTTON - BASEUIICON - SMALL", UILinkKey.BaseHudLeftPanel_GoldTicket);



        }


        protected override void AddSubPanel(GameObject panel, Type viewType)
        {
            Target.AddIcon(panel);
        }

        /// <summary>
        /// Removes the icon from the view, then passes the same object to the pool's Retrieve.
        /// </summary>
        protected override void RemoveSubPanel(GameObject panel, Type viewType)
        {
            Target.RemoveIcon(panel);
            _uiPool.Retrieve(panel);
        }
    }
}
