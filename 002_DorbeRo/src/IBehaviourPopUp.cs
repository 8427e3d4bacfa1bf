/// <summary>
/// Popup contract with Show and Hide plus settable flags for open and close sounds.
/// </summary>
public interface IBehaviourPopUp
{
    void Show();
    void Hide();

    bool NeedPlayCloseSound { get; set; }
    bool NeedPlayOpenSound { get; set; }
}
