// Stand-in for UnityEngine.Sprites.DataUtility (Unity engine): a sprite's texture coordinates, from its rectangle on its texture.
namespace UnityEngine.Sprites
{
    public static class DataUtility
    {
        /// <summary>(xMin, yMin, xMax, yMax) of the sprite's rectangle, as fractions of its texture.</summary>
        public static Vector4 GetOuterUV(Sprite sprite)
        {
            var t = sprite.texture;
            if (t == null || t.width == 0 || t.height == 0) return new Vector4(0, 0, 1, 1);
            var r = sprite.textureRect;
            return new Vector4(r.xMin / t.width, r.yMin / t.height, r.xMax / t.width, r.yMax / t.height);
        }
    }
}
