// Stand-in for UnityEngine.Gizmos and Handheld (Unity engine): editor drawing and device vibration do nothing here.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }
}
