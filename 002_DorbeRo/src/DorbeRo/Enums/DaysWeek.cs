/*
 * Weekdays numbered 1 (Mo) to 7 (Su); 0 means no day set.
 */
namespace DorbeRo.Enums
{
    public enum DaysWeek
    {
        NOTSET = 0,
        Mo = 1,
        Tu = 2,
        We = 3,
        Th = 4,
        Fr = 5,
        Sa = 6,
        Su = 7
    }
}
