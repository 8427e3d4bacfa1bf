using UnityEngine;

namespace Traveling.UI.Map
{
    /// <summary>
    /// The curve the points of an episode are laid along; the episode view only links it.
    /// </summary>
    public class BezierSpline : MonoBehaviour
    {
    }
}
