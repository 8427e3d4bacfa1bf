// Stand-in for Unity's asset types (Unity engine): ScriptableObject, TextAsset, and blank art (sprites, textures, materials, clips, fonts) that keep their values and draw nothing.
using System;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            FrameLoop.Send(so, "OnEnable");
            return so;
        }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// Always gives null in this stub; Unity creates an instance of the class with that name.
        /// </summary>
        public static ScriptableObject CreateInstance(string className) => null;
        public void SetDirty() { }
    }

    public class TextAsset : Object
    {
        private readonly byte[] _bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { _bytes = bytes; }
        public string text => Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF');
        public byte[] bytes => _bytes;
        public override string ToString() => text;
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, DXT5 = 12, PVRTC_RGBA4 = 33, ATC_RGBA8 = 36, ETC2_RGBA8 = 47, ASTC_RGBA_4x4 = 54 }
    public enum SpriteMeshType { FullRect, Tight }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        private Color[] _pixels;
        public Texture2D() : this(1, 1) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; _pixels = new Color[width * height]; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>
        /// Each read makes a new 1x1 texture whose pixel keeps the default Color, not white as in
        /// Unity.
        /// </summary>
        public static Texture2D whiteTexture => new Texture2D();
        public static Texture2D blackTexture => new Texture2D();
        public Color GetPixel(int x, int y) => _pixels[y * width + x];
        public void SetPixel(int x, int y, Color c) => _pixels[y * width + x] = c;
        public Color[] GetPixels() => (Color[])_pixels.Clone();
        public void SetPixels(Color[] colors) => _pixels = (Color[])colors.Clone();
        public void Apply() { }
        /// <summary>
        /// Any non-empty data counts as loaded but nothing is decoded, so the size and pixels stay
        /// as they were; Unity decodes the image and resizes the texture.
        /// </summary>
        public bool LoadImage(byte[] data) => data != null && data.Length > 0;
        public byte[] EncodeToPNG() => new byte[0];
        public void Resize(int w, int h) { width = w; height = h; _pixels = new Color[w * h]; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        internal RenderTexture() : this(1, 1, 0) { }
        public static RenderTexture active { get; set; }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default, int antiAliasing = 1) => new RenderTexture(width, height, depthBuffer);
        private bool _created;
        public bool Create() => _created = true;
        public bool IsCreated() => _created;
        public void Release() => _created = false;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; } = new Texture2D();
        public Rect rect { get; private set; } = new Rect(0, 0, 1, 1);
        public Rect textureRect => rect;
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        public Vector4 border => Vector4.zero;
        /// <summary>No sprite is packed into an atlas here.</summary>
        public bool packed => false;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) => Create(texture, rect, pivot, pixelsPerUnit);
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
        public bool isSupported => true;
    }

    public class Material : Object
    {
        private readonly System.Collections.Generic.Dictionary<string, object> _props = new System.Collections.Generic.Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; _props = new System.Collections.Generic.Dictionary<string, object>(source._props); }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; }
        public void SetFloat(string name, float value) => _props[name] = value;
        public void SetFloat(int id, float value) => _props[id.ToString()] = value;
        public float GetFloat(string name) => _props.TryGetValue(name, out var v) ? (float)v : 0f;
        public float GetFloat(int id) => GetFloat(id.ToString());
        public void SetInt(string name, int value) => _props[name] = value;
        public int GetInt(string name) => _props.TryGetValue(name, out var v) ? (int)v : 0;
        public void SetColor(string name, Color value) => _props[name] = value;
        public void SetColor(int id, Color value) => _props[id.ToString()] = value;
        public Color GetColor(string name) => _props.TryGetValue(name, out var v) ? (Color)v : Color.white;
        public void SetTexture(string name, Texture value) => _props[name] = value;
        public Texture GetTexture(string name) => _props.TryGetValue(name, out var v) ? (Texture)v : null;
        public void SetVector(string name, Vector4 value) => _props[name] = value;
        public bool HasProperty(string name) => _props.ContainsKey(name);
        public void EnableKeyword(string keyword) => _props["kw:" + keyword] = true;
        public void DisableKeyword(string keyword) => _props.Remove("kw:" + keyword);
        public bool IsKeywordEnabled(string keyword) => _props.ContainsKey("kw:" + keyword);
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public int samples => 44100;
        public int frequency => 44100;
        public int channels => 2;
        public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
        public bool LoadAudioData() => true;
    }

    public class Font : Object
    {
        public Material material { get; set; }
    }
}
