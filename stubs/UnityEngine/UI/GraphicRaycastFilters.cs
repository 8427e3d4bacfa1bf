// Stand-in for the raycast-filter step of UnityEngine.UI.Graphic (Unity UI): which components on the way up may turn a hit away.
namespace UnityEngine.UI
{
    public abstract partial class Graphic
    {
        private static bool PassesFilters(GameObject go, Vector2 screenPoint) => true;
    }
}
