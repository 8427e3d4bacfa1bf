using DorbeRo.Enums;
using UnityEngine;

/// <summary>
/// Describes a reward item view that holds an item Type and Count, Vector2 position and size, and
/// Show and Hide with durations. Bind takes an ignoreBindPosition flag that defaults to false.
/// </summary>
public interface IRewardItemView
{
    Transform Transform { get; }
    RectTransform RectTransform { get; }

    GeneralItemId Type { get; set; }
    int Count { get; set; }

    Vector2 Position { get; set; }
    Vector2 Size { get; set; }

    bool IsActive { get; }

    float ShowDuration { get; }
    float HideDuration { get; }

    void Init();
    void DeInit();

    void Show();
    void Hide();
    void Bind(bool ignoreBindPosition = false);
    void SetActive(bool state);
}
