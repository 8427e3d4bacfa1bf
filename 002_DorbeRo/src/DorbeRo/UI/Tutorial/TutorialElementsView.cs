/*
 * View that only holds three component pool factories, for tutorial circles, hands and arrows.
 */
using Base.UI.Pool;

namespace DorbeRo.UI.Tutorial
{
    public sealed class TutorialElementsView : TutorialView
    {
        public ComponentPoolFactory TutorialCirclesPool;
        public ComponentPoolFactory TutorialHandsPool;
        public ComponentPoolFactory TutorialArrowsPool;
    }
}
