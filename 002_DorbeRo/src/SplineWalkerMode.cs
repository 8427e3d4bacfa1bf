/// <summary>
/// Three modes for a spline walker: Once, Loop and PingPong.
/// </summary>
public enum SplineWalkerMode
{
    Once,
    Loop,
    PingPong
}
