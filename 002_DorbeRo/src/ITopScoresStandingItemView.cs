using UnityEngine;

/// <summary>
/// Describes one row of a top-scores standing list. It holds a TopScoresStandingItemEntity set
/// through SetData, and toggles visibility, content visibility, layout ignoring and a pop-up state,
/// the last with a duration.
/// </summary>
public interface ITopScoresStandingItemView
{
    Transform Transform { get; }
    RectTransform RectTransform { get; }
    bool IsVisible { get; }
    bool IsContentVisible { get; }

    void SetContentVisible(bool state);
    void SetIgnoreLayout(bool state);
    void SetPopUp(bool state);

    void Hide();
    void Show();

    float PopUpDuration { get; }

    TopScoresStandingItemEntity Data { get; }

    void SetData(TopScoresStandingItemEntity data);

    void Bind();
}
