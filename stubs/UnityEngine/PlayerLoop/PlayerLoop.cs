// Stand-in for the UnityEngine.PlayerLoop namespace (Unity engine): names of player loop phases; the frame loop is FrameLoop.
namespace UnityEngine.PlayerLoop
{
    public struct PostLateUpdate { }
}
