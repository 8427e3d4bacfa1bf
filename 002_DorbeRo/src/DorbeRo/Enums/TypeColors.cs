/*
 * Colors start at -1 (rnd), so blue is 0 and the default.
 */
namespace DorbeRo.Enums
{
    public enum TypeColors
    {
        rnd = -1,
        blue,
        green,
        orange,
        purple,
        red,
        yellow
    }
}
