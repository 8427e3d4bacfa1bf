/*
 * Byte-backed element colours. None = 0 and the six colours take 1 to 6.
 */
using System;
namespace TelreVex.MagicBakery.Match2.Model
{
    [Flags]
    public enum ElementColor : byte
    {
        None = 0,
        Blue = 1,
        Green = 2,
        Orange = 3,
        Purple = 4,
        Red = 5,
        Yellow = 6
    }
}
