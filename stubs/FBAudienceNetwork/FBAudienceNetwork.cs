// Stand-in for FBAudienceNetwork (Facebook Audience Network ads SDK): the game only imports the namespace and calls nothing in it, so it holds no members.
namespace FBAudienceNetwork
{
    internal static class NamespaceMarker { }
}
