/// <summary>
/// Values numbered 1 to 7 from Mo to Su. NOTSET = 0, so a default value reads as unset.
/// </summary>
public enum DaysWeek
{
    NOTSET = 0,
    Mo = 1,
    Tu = 2,
    We = 3,
    Th = 4,
    Fr = 5,
    Sa = 6,
    Su = 7,
}
