/// <summary>
/// Contract for animators exposing total duration, a running flag and a start call.
/// </summary>
public interface IAnimator
{
    float AnimationDuration { get; }
    bool IsAnimating { get; }

    void Animate();
}
