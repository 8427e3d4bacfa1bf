// Stand-in for UnityEngine.Renderer, SpriteRenderer, MeshRenderer and SpriteMask (Unity engine): keep what they would draw (sprite, color, sorting, material, enabled) and draw nothing.
namespace UnityEngine
{
    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }
    public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }

    public class Renderer : Component
    {
        private Material[] _sharedMaterials = new Material[0];
        private int _sortingLayerID;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get => _sortingLayerID; set => _sortingLayerID = value; }
        public string sortingLayerName { get => SortingLayer.IDToName(_sortingLayerID); set => _sortingLayerID = SortingLayer.NameToID(value); }

        public Material sharedMaterial
        {
            get => _sharedMaterials.Length > 0 ? _sharedMaterials[0] : null;
            set => _sharedMaterials = new[] { value };
        }
        public Material[] sharedMaterials { get => (Material[])_sharedMaterials.Clone(); set => _sharedMaterials = value ?? new Material[0]; }

        /// <summary>As in Unity, reading material gives this renderer its own copy of the shared one.</summary>
        public Material material
        {
            get
            {
                if (_sharedMaterials.Length == 0 || _sharedMaterials[0] == null) _sharedMaterials = new[] { new Material((Shader)null) { name = "Default-Material (Instance)" } };
                else if (!_ownsMaterial) _sharedMaterials[0] = new Material(_sharedMaterials[0]) { name = _sharedMaterials[0].name + " (Instance)" };
                _ownsMaterial = true;
                return _sharedMaterials[0];
            }
            set { sharedMaterial = value; _ownsMaterial = true; }
        }
        private bool _ownsMaterial;
        public Material[] materials { get { var _ = material; return sharedMaterials; } set => sharedMaterials = value; }

        /// <summary>World box of what it draws: the local box moved and scaled by the transform.</summary>
        public Bounds bounds
        {
            get
            {
                var local = LocalBounds;
                var b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
                var e = local.extents;
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return b;
            }
        }
        internal virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.zero);

        /// <summary>
        /// Tested on each read against every camera's frustum; Unity reports whether any camera,
        /// scene view included, drew it in the last frame.
        /// </summary>
        public bool isVisible
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy) return false;
                foreach (var cam in Camera.allCameras)
                    if (GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(cam), bounds)) return true;
                return false;
            }
        }

        internal override Component CloneComponent()
        {
            var r = (Renderer)base.CloneComponent();
            r._sharedMaterials = (Material[])_sharedMaterials.Clone();
            r._ownsMaterial = false;
            return r;
        }
    }

    public class SpriteRenderer : Renderer
    {
        private Vector2? _size;

        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
        /// <summary>The drawn size: set for a sliced or tiled sprite, else the sprite's own size.</summary>
        public Vector2 size
        {
            get => _size ?? (sprite != null ? (Vector2)sprite.bounds.size : Vector2.zero);
            set => _size = value;
        }
        internal override Bounds LocalBounds
        {
            get
            {
                if (sprite == null) return new Bounds(Vector3.zero, Vector3.zero);
                if (drawMode != SpriteDrawMode.Simple) return new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0));
                return sprite.bounds;
            }
        }
    }

    /// <summary>
    /// Always a zero-size box at the transform's position here; Unity takes a mesh renderer's
    /// bounds from its mesh.
    /// </summary>
    public class MeshRenderer : Renderer { }

    public class SpriteMask : Renderer
    {
        public Sprite sprite { get; set; }
        public bool isCustomRangeActive { get; set; }
        public int frontSortingLayerID { get; set; }
        public int frontSortingOrder { get; set; }
        public int backSortingLayerID { get; set; }
        public int backSortingOrder { get; set; }
        public float alphaCutoff { get; set; } = 0.2f;
        internal override Bounds LocalBounds => sprite != null ? sprite.bounds : new Bounds(Vector3.zero, Vector3.zero);
    }
}
