/*
 * A snapshot of one postcard collection; the constructor fixes every value, and no setter is
 * reachable from outside.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PostcardCollectionData
{
    public string Id { get; private set; }
    public bool IsEpisodeAvailable { get; private set; }
    public int EpisodeAvailabilityOrder { get; private set; }
    public string Title { get; private set; }
    public float ClaimProgressCurrent { get; private set; }
    public float ClaimProgressMax { get; private set; }
    /// <summary>
    /// True whenever current and max differ at all, in either direction: 3 of 5 is true, 6 of 5 is
    /// also true, and only exact float equality such as 5 of 5 gives false.
    /// </summary>
    public bool IsClaimInProgress => Math.Abs(ClaimProgressCurrent - ClaimProgressMax) > 0;
    public bool IsRewardDispatched { get; private set; }
    public IEnumerable<Postcard> Postcards { get; private set; }
    /// <summary>
    /// Passed in separately and never derived from Postcards, so the two can disagree.
    /// </summary>
    public int PostcardsCount { get; private set; }

    public PostcardCollectionData(string id, bool isEpisodeAvailable, int episodeAvailabilityOrder, string title,
        IEnumerable<Postcard> postcards, int postcardsCount, float claimProgressCurrent, float claimProgressMax, bool isRewardDispatched)
    {
        Id = id;
        IsEpisodeAvailable = isEpisodeAvailable;
        EpisodeAvailabilityOrder = episodeAvailabilityOrder;
        Title = title;
        Postcards = postcards;
        PostcardsCount = postcardsCount;
        ClaimProgressCurrent = claimProgressCurrent;
        ClaimProgressMax = claimProgressMax;
        IsRewardDispatched = isRewardDispatched;
    }
}
