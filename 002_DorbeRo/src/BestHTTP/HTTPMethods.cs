/*
 * HTTP verbs stored in a byte, from Get at zero through Merge at six.
 */
namespace BestHTTP
{
    public enum HTTPMethods : byte
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch,
        Merge
    }
}
