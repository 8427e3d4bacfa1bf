// Stand-in for the UnityEngine.SocialPlatforms namespace (Unity engine): no social platform is signed in to.
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }
}
