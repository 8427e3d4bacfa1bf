/*
 * Base for mediators that hold a view and a data object. Mediate and SetData cast with as, so an
 * argument of the wrong type leaves Target or Data null rather than throwing. UpdateData only
 * replaces Data.
 */
using MVC.Mediator;
using UnityEngine;
using DorbeRo.VO;
using Injection;


namespace DorbeRo.UI.Windows
{
    public class BaseMediatorWithData<TView, TData> : IMediator<TView>, IMediatorWithData<TView, TData>
        where TView : MonoBehaviour
        where TData : BaseDataVO
    {
        public virtual void Mediate(object value)
        {
            Target = value as TView;
        }
        
        public virtual void UnMediate()
        {
           
        }

        public void SetData(object value)
        {
            Data = value as TData;
        }

        public virtual void UpdateData(object value)
        {
            SetData(value);
        }

        public TView Target { get; set;  }
        public TData Data { get; set; }
    }
}
