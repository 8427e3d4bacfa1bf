/*
 * An empty class in Base.Constants with no members.
 */
namespace Base.Constants
{
    public class PrefabPaths
    {
    }
}
