// Stand-in for Zenject (a dependency-injection framework for Unity): the game only imports the namespace and calls nothing in it, so it holds no members.
namespace Zenject
{
    internal static class NamespaceMarker { }
}
