/*
 * Data shapes for the chest table: a chest holds indexed tiers, each holding RewardItem entries,
 * and the constructors start both lists empty rather than null.
 */
using System.Collections.Generic;
using DorbeRo.Match2;

public class PostcardChestJSON
{
    public List<PostcardCollectionReward> rewards;

    public PostcardChestJSON()
    {
        rewards = new List<PostcardCollectionReward>();
    }
}

public class PostcardCollectionReward
{
    public int index;
    public List<RewardItem> rewards;

    public PostcardCollectionReward()
    {
        index = 0;
        rewards = new List<RewardItem>();
    }
}
