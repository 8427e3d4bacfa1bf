/*
 * Shows and hides tooltips by TooltipId, with a SHOW event that carries the id.
 */
using System;
using MVC.Unity;


namespace Base.Managers
{
    public interface ITooltipManager
    {
        event Action<TooltipId> SHOW;


        void Show( TooltipId id, TooltipData data );
        
        void Hide( TooltipId id );
    }
}
