/*
 * Plain data carrier for one reward item; SetData on the item view reads its sprite, position,
 * size and preformatted count.
 */
using UnityEngine;

namespace DorbeRo.UI.Windows
{
    public class RewardsWindowItemViewEntity
    {
        public AsyncSprite Sprite;
        public int Count;
        public string FormattedCount;
        public Vector2 Position;
        public Vector2 Size;
        public bool IgnorePosition;
    }
}
