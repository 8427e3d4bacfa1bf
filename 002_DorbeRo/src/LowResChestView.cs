/*
 * Implements the same chest interface without any animation: every duration is a fixed 1 second
 * and the action methods do nothing, so callers waiting on durations still advance.
 */
using UnityEngine;

public class LowResChestView : MonoBehaviour, IChestView {
    public float IdleDuration {
        get {
            return 1f;
        }
    }
    public float OpenDuration => 1f;
    public float DispatchDuration => 1f;
    public float InDuration => 1f;
    public float OutDuration => 1f;
    public float EmptyDuration => 1f;
    public Vector3 Position {
        get => transform.localPosition;
        set => transform.localPosition = value;
    }
    public Vector3 Scale {
        get => transform.localScale;
        set => transform.localScale = value;
    }
    public Transform Parent {
        get => transform.parent;
        set => transform.SetParent(value);
    }
    /// <summary>
    /// Plain stored flag; nothing here reads it, so setting it has no visual effect.
    /// </summary>
    public bool AnimationsEnabled { get; set; }
    public void Init() {
    }
    public void DeInit() {
    }
    public void Bind() {
    }

    public void Idle() {
    }

    public void Open() {
    }

    public void Dispatch() {
    }

    public void In(bool isImmediate = false) {
    }

    public void Out() {
    }

    public void Empty() {
    }

    /// <summary>
    /// Destroy, SetActive and the transform properties still act on the real object, so placement
    /// and removal behave as with the animated chest.
    /// </summary>
    public void Destroy() {
        Destroy(gameObject);
    }

    public void SetActive(bool state) {
        gameObject.SetActive(state);
    }

    public void SetShadowEnabled(bool state) {
    }
}
