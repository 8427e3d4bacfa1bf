/*
 * Container for an array of friend entries, for serialized friend lists.
 */
namespace DorbeRo.Managers.SocialServiceConnection
{
    public class FriendsData
    {
        public SocialFriendData[] friendsData;
    }
}
