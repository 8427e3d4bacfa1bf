using UnityEngine;

/// <summary>
/// Tutorial locker: initialized with any object, then told when a tutorial starts and ends.
/// </summary>
public interface ITutorialLocker
{
    void Init(object component);
    void StartTutorial();
    void EndTutorial();
}
