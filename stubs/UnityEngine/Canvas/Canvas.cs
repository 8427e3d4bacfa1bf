// Stand-in for UnityEngine.Canvas and RenderMode (Unity UI): sorting, scale and render-mode values; a root screen-space canvas covers the screen (overlay: one world unit a pixel; camera: in front of its camera). Nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [System.Flags]
    public enum AdditionalCanvasShaderChannels { None = 0, TexCoord1 = 1, TexCoord2 = 2, TexCoord3 = 4, Normal = 8, Tangent = 16 }

    [RequireComponent(typeof(RectTransform))]
    public sealed partial class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();
        public static event WillRenderCanvases willRenderCanvases;

        private float _scaleFactor = 1f;

        public RenderMode renderMode { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int renderOrder => sortingOrder;
        public bool pixelPerfect { get; set; }
        public float planeDistance { get; set; } = 100f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public float scaleFactor { get => _scaleFactor; set => _scaleFactor = value > 0 ? value : 1f; }
        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }
        public int targetDisplay { get; set; }
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
        public Canvas rootCanvas => GetComponentsInParent<Canvas>(true).LastOrDefault() ?? this;
        public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
        public Vector2 renderingDisplaySize => new Vector2(Screen.width, Screen.height);

        /// <summary>A root screen-space canvas sits over the whole screen, one world unit a pixel, scaled by its scale factor.</summary>
        internal void FitScreen()
        {
            if (!isRootCanvas || renderMode == RenderMode.WorldSpace) return;
            var rt = gameObject.AddComponent<RectTransform>();
            rt.sizeDelta = new Vector2(Screen.width / scaleFactor, Screen.height / scaleFactor);
            rt.pivot = new Vector2(0.5f, 0.5f);
            var cam = eventCamera;
            if (cam != null) { FitCamera(cam, rt); return; }
            rt.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
            rt.localRotation = Quaternion.identity;
            rt.localPosition = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
        }

        public static void ForceUpdateCanvases()
        {
            UI.CanvasUpdateRegistry.PerformUpdate();
            willRenderCanvases?.Invoke();
        }

        public static Material GetDefaultCanvasMaterial() => new Material(Shader.Find("UI/Default"));
        public static Material GetETC1SupportedCanvasMaterial() => GetDefaultCanvasMaterial();
    }
}
