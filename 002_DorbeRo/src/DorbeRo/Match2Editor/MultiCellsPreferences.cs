/*
 * Holds the four corner sprites of a multi-cell item and picks one by subType: 0 is top left, 1
 * top right, 2 bottom left and 3 bottom right.
 */
namespace DorbeRo.Match2Editor
{
    using Common;
    using System;
    using UnityEngine;

    /// <summary>
    /// Serializable so that its fields show in the inspector wherever the struct is embedded.
    /// </summary>
    [Serializable]

    public struct MultiCellsPreferences
    {
        public Sprite topLeft;
        public Sprite topRight;
        public Sprite bottomLeft;
        public Sprite bottomRight;
        public EnumsGame.MultiCellType typeMultiCells;
        public int subType;

        /// <summary>
        /// Any other subType logs an error naming the type and subtype, then returns null.
        /// </summary>
        public Sprite GetSprite()
        {
            switch (subType)
            {
                case 0:
                    return topLeft;
                case 1:
                    return topRight;
                case 2:
                    return bottomLeft;
                case 3:
                    return bottomRight;
            }
            Debug.LogError("There is no sprite for " + typeMultiCells.ToString() + " with sub type " + subType);
            return null;
        }
    }
}
