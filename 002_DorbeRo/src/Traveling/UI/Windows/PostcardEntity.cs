/*
 * Data for one postcard: its Id, lock state and asynchronously loaded preview sprite.
 */
using UnityEngine;

namespace Traveling.UI.Windows
{
    public sealed class PostcardEntity
    {
        public string Id { get; set; }
        public bool IsLocked { get; set; }
        public AsyncSprite PreviewSprite { get; set; }
    }
}
