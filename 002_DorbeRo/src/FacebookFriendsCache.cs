using System.Collections.Generic;

/// <summary>
/// This is a plain holder and does no syncing itself. Callers fill friends and add or remove ids in
/// currentRequestIds.
/// </summary>
public class FacebookFriendsCache {
    /// <summary>
    /// Contains Unity friends with whom player has common friends on Facebook.
    /// In other words: these players have already installed the game
    /// AND have Facebook, plus player has them as friends on Facebook.
    /// </summary>
    public List<FacebookFriendData> friends = new List<FacebookFriendData>();
    /// <summary>
    /// Is used to prevent multiple received responses from Facebook-friends.
    /// In other words, it counts how many responses should be returned from Facebook.
    /// Because if you request a list of Facebook friends, for each of them you should
    /// request more data using the Facebook-request API.
    /// So, these IDs here can be considered as conditions for waiting, not as a data.
    /// The full lifecycle for these IDs (ID1|ID2|...|IDn) is: Null > ID1|ID2|...|IDn > Null.
    /// </summary>
    public List<string> currentRequestIds = new List<string>();
}
