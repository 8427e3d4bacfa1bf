/*
 * Empty window view that serves as the view type for the reward animation window mediator.
 */
using DorbeRo.UI.Windows;
namespace Traveling.UI.Windows
{
    public class AnimateAchieveRewardWindowView : BaseWindowView
    {
    }
}
