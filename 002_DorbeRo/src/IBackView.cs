/// <summary>
/// Background view contract: Init and DeInit lifecycle, plus Show and Hide with durations.
/// </summary>
public interface IBackView
{
    float ShowDuration { get; }
    float HideDuration { get; }

    void Init();
    void DeInit();

    void Show();
    void Hide();
}
