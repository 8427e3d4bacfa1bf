namespace Traveling.Actions.Map
{
    /// <summary>
    /// The edge of an episode the camera pans to.
    /// </summary>
    public enum MapAnimationEpisodeCorners
    {
        Top,
        Bottom
    }
}
