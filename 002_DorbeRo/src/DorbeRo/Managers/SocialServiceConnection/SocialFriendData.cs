/*
 * A friend's identity plus a photo link and request timestamps.
 */
namespace DorbeRo.Managers.SocialServiceConnection
{
    public class SocialFriendData : SocialUserData
    {
        public string photoLink;
        public long sendRequestTime;
        public long askRequestTime;
    }
}
