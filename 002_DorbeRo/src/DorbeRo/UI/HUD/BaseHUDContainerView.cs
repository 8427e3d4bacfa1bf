/*
 * Container view that keeps a serialized list of HUD sub-views and finds one by its exact type. In
 * the editor, OnValidate fills an empty list and Reset rebuilds it from this object's children,
 * inactive ones included.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorbeRo.UI.HUD
{

    public abstract class BaseHUDContainerView : MonoBehaviour
    {
        [SerializeField] private List<HUDPanelBaseView> _subViews;

        public TView GetSubViewByType<TView>() where TView : HUDPanelBaseView
        {
            // Matches the exact runtime type, so a subclass of TView does not count. It returns
            // the first match, or null if there is none.
            return (TView)(object)_subViews.Find(v => v.GetType() == typeof(TView));
        }


        protected virtual void OnValidate()
        {
            // Only an empty list is refilled, so a list set up by hand in the inspector is kept.
            if (_subViews.Count == 0)
            {
                _subViews.AddRange(GetComponentsInChildren<HUDPanelBaseView>(true));
            }
        }

        protected virtual void Reset()
        {
            _subViews.Clear();
            _subViews.AddRange(GetComponentsInChildren<HUDPanelBaseView>(true));
        }
    }

}
