/*
 * Game-context component holding a match type, a match name and an input position; setting the
 * position also writes a JSON log line describing the touch.
 */
using Entitas;
using MVC;
using UnityEngine;

[Game]
public class InputMatch : IComponent
{
    private TouchInfo _touchInfo = new TouchInfo();
    private Vector2 _inputVector2;

    public TypeMatch TypeMatch { get; set; }
    public NameMatch NameMatch { get; set; }

    public Vector2 InputPosition
    {
        get { return _inputVector2; }
        // The setter reuses one TouchInfo instance, filling it with both enum names and Time.time
        // as strings before JsonUtility serializes it for the InputMatch log channel.
        set
        {
            _touchInfo.TypeMatch = TypeMatch.ToString();
            _touchInfo.NameMatch = NameMatch.ToString();
            _touchInfo.positionInput = _inputVector2;
            _touchInfo.time = Time.time.ToString();
            var json = JsonUtility.ToJson(_touchInfo);
            _inputVector2 = value;
            Log.Info(Match2.Channel.InputMatch, json);
        }
    }
}
