using UnityEngine;

/// <summary>
/// Describes a chest view with a lifecycle (Init, Bind, DeInit, Destroy) and animation steps Idle,
/// Open, Dispatch, In, Out and Empty, each paired with a duration property. It also has settable
/// position, scale, parent, animation and shadow switches, and SetActive.
/// </summary>
public interface IChestView
{
    float IdleDuration { get; }
    float OpenDuration { get; }
    float DispatchDuration { get; }
    float InDuration { get; }
    float OutDuration { get; }
    float EmptyDuration { get; }

    Vector3 Position { get; set; }
    Vector3 Scale { get; set; }
    Transform Parent { get; set; }

    bool AnimationsEnabled { get; set; }

    void Init();
    void DeInit();
    void Bind();
    void Idle();
    void Open();
    void Dispatch();
    void In(bool isImmediate = false);
    void Out();
    void Empty();
    void Destroy();
    void SetActive(bool state);
    void SetShadowEnabled(bool state);
}
