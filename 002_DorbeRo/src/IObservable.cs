/// <summary>
/// Observer side of the pattern, receiving an EventGame value through OnNotify.
/// </summary>
public interface IObservable
{
    void OnNotify(TelreVex.Match.EventGame e);
}
