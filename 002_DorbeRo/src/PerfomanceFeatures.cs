/// <summary>
/// Features that performance checks can enable; UIBlur is the only member.
/// </summary>
public enum PerfomanceFeatures
{
    UIBlur
}
