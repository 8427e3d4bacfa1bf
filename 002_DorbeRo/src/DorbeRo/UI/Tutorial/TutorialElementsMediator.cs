/*
 * Mediator for the elements view, shown on mediation and adding nothing to its base.
 */
namespace DorbeRo.UI.Tutorial
{
    public sealed class TutorialElementsMediator : TutorialMediator<TutorialElementsView>
    {
        public TutorialElementsMediator() : base(isShowedOnStart: true)
        {
        }
    }
}
