/*
 * Container HUD mediator that owns a list of child HUD mediators, each bound to a sub-view of the
 * container. Mediate calls MediateSubElements, where derived classes call BindViewToMediator for
 * each child they need. Show, Hide and UnMediate run on the container first and then on every
 * child in the order the children were bound. UnMediate also empties the list, so the next Mediate
 * starts fresh.
 */
using System;
using System.Collections.Generic;
using Base.UI;
using Injection;

namespace DorbeRo.UI.HUD
{

    public abstract class BaseHUDContainerMediator<TView> : BaseHudMediator<TView>
        where TView : BaseHUDContainerView
    {
        [Inject]
        private Injector _injector;
        
        /// <summary>
        /// Holds only mediators created by BindViewToMediator. It is emptied on UnMediate.
        /// </summary>
        private readonly List<BaseHudMediator> _subMediatorInstances = new List<BaseHudMediator>();

        #region IMediator implementation


        public override void Show()
        {
            base.Show();
            _subMediatorInstances.ForEach(e =>
            {
                e.Show();
            });
        }

        public override void Hide()
        {
            base.Hide();
            _subMediatorInstances.ForEach(e =>
            {
                e.Hide();
            });
        }

        public override void Mediate(object value)
        {
            base.Mediate(value);

            MediateSubElements();
        }

        public override void UnMediate()
        {
            base.UnMediate();

            _subMediatorInstances.ForEach(e => { e.UnMediate(); });
            _subMediatorInstances.Clear();
        }
        
        protected virtual void MediateSubElements()
        {
            
        }
        
        /// <summary>
        /// Activator.CreateInstance needs a parameterless constructor on TMediator. The child gets
        /// its injections before it is mediated. If no sub-view has exactly type T0, null is passed
        /// to Mediate.
        /// </summary>
        protected void BindViewToMediator<T0, TMediator>() where T0 : HUDPanelBaseView where TMediator : BaseHudMediator
        {
            var mType = typeof(TMediator);
            var newSubMediator = (TMediator) Activator.CreateInstance(mType);
            _injector.Inject(newSubMediator);
            _subMediatorInstances.Add(newSubMediator);

            var subView = Target.GetSubViewByType<T0>();
            newSubMediator.Mediate(subView);
        }

        #endregion
        
        
    }
}
