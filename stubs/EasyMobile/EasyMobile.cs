// Stand-in for EasyMobile (Easy Mobile, a Unity mobile-services plugin): the game only imports the namespace and calls nothing in it, so it holds no members.
namespace EasyMobile
{
    internal static class NamespaceMarker { }
}
