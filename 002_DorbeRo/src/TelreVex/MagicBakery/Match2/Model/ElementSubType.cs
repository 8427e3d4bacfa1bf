/*
 * Byte-backed element subtypes numbered 0 to 21. Boosters, bricks, jelly, sponge cake and other
 * pieces each get a value.
 */
using System;
namespace TelreVex.MagicBakery.Match2.Model
{
    [Flags]
    public enum ElementSubType : byte
    {
        None = 0,

        LineHor = 1,
        LineVert = 2,

        Bomb = 3,

        ColorBomb = 4,

        BeachBall = 5,

        /// <summary>
        /// Brick0 to Brick4 take consecutive values 6 to 10, so Brick0 + n gives tier n for n up to
        /// 4.
        /// </summary>
        Brick0 = 6,
        Brick1 = 7,
        Brick2 = 8,
        Brick3 = 9,
        Brick4 = 10,

        Jelly0 = 11,
        Jelly1 = 12,

        Chocolate = 13,

        Bubble = 14,

        FishingCupcake = 15,

        SpongeCakeEmpty0 = 16,
        SpongeCakeEmpty1 = 17,
        SpongeCake0 = 18,
        SpongeCake1 = 19,
        SpongeCake2 = 20,

        Cherry = 21
    }
}
