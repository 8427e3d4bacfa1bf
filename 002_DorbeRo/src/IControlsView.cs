using UnityEngine;

/// <summary>
/// Controls view contract: Init and DeInit, plus Show, Hide and Highlight, each with a duration.
/// </summary>
public interface IControlsView
{
    float ShowDuration { get; }
    float HideDuration { get; }
    float HighlightDuration { get; }

    void Init();
    void DeInit();

    void Show();
    void Hide();
    void Highlight();
}
