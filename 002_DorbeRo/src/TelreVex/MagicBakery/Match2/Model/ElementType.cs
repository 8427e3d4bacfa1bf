using System;
namespace TelreVex.MagicBakery.Match2.Model
{
    /// <summary>
    /// Backed by a byte. None = 0 is the default, and the four kinds are 1 to 4.
    /// </summary>
    [Flags]
    public enum ElementType: byte
    {
        None = 0,

        /// <summary>
        /// Основной элемент для матчинга.
        /// </summary>
        Cell = 1,

        /// <summary>
        /// Бустер. Лайнер, Бомба, Колоррбомба.
        /// </summary>
        Booster = 2,

        /// <summary>
        /// Цель.
        /// </summary>
        Goals = 3,

        /// <summary>
        /// Препятствие.
        /// </summary>
        Obstacle = 4
    }
}
