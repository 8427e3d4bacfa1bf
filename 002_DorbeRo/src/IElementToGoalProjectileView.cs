/*
 * Describes a projectile view that flies toward a GoalLocation. It has Show and Hide durations,
 * position, scale, an instance id, content visibility, and a helper computing flight time to a
 * target position.
 */
using UnityEngine;

public interface IElementToGoalProjectileView
{
    float ShowDuration { get; }
    float HideDuration { get; }

    Vector3 Position { get; set; }

    int GetInstanceId { get; }

    Vector3 Scale { get; set; }

    void Init();
    void DeInit();

    void Show();
    void Hide();
    void Fly(GoalLocation goalLocation);
    void SetContentVisible(bool state);

    float CalculateFlyDuration(Vector3 targetPosition);
}
