// Stand-in for UnityEngine.CanvasRenderer (Unity UI): keeps the colour, alpha, material and texture a graphic would be drawn with, and its culling; draws nothing.
namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        private Color _color = Color.white;
        private Material _material;
        private Texture _texture;

        public bool cull { get; set; }
        public bool hasMoved => false;
        public bool cullTransparentMesh { get; set; }
        public int absoluteDepth { get; internal set; }
        public int materialCount { get; set; } = 1;
        public bool hasRectClipping { get; private set; }
        public Rect clipRect { get; private set; }

        public void SetColor(Color color) => _color = color;
        public Color GetColor() => _color;
        public void SetAlpha(float alpha) => _color.a = alpha;
        public float GetAlpha() => _color.a;
        public float GetInheritedAlpha() => _color.a * CanvasGroup.InheritedAlpha(gameObject);
        public void SetMaterial(Material material, int index) => _material = material;
        public void SetMaterial(Material material, Texture texture) { _material = material; _texture = texture; }
        public Material GetMaterial() => _material;
        public Material GetMaterial(int index) => _material;
        public void SetTexture(Texture texture) => _texture = texture;
        public void EnableRectClipping(Rect rect) { hasRectClipping = true; clipRect = rect; }
        public void DisableRectClipping() { hasRectClipping = false; }
        public void Clear() { }
    }
}
