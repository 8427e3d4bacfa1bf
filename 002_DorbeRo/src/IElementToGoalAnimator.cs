/// <summary>
/// Animator that queues ElementBehaviour instances through AddToQueue, on top of IAnimator.
/// </summary>
public interface IElementToGoalAnimator : IAnimator
{
    void AddToQueue(ElementBehaviour element);
}
