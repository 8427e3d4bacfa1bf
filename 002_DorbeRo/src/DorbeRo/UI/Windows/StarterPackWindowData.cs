/*
 * Sequence window data for the starter-pack window, with an empty constructor and one that takes
 * an auto-buy item, follow-up window ids and their data.
 */
using Base.Managers;
using Traveling.UI.Windows;
using DorbeRo.Enums;

// ReSharper disable once CheckNamespace
namespace DorbeRo.UI.Windows
{
    public class StarterPackWindowData : SequenceWindowData
    {
        public StarterPackWindowData()
        { }
        
        public StarterPackWindowData(
            GeneralItemId itemToAutoBuy, 
            WindowId onSuccessItemAutoBuy, 
            WindowId onFailedAutoBuy,
            WindowData onSuccessItemData,
            WindowData onFailedItemData)
        { }
    }
}
