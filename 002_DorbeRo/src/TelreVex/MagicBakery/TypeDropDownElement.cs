/*
 * Byte-backed drop-down element kinds, with FishingCupcake = 0 first.
 */
namespace TelreVex.MagicBakery
{
    public enum TypeDropDownElement: byte
    {
        FishingCupcake = 0,
        BeachBall,
        ColorEgg,
        goals,
        Pearl
    }
}
