/*
 * Area view exposing its reward slot RectTransforms and how many there are.
 */
using System.Collections.Generic;
using UnityEngine;


public interface IRewardsAreaView
{
    IEnumerable<RectTransform> Slots { get; }

    int SlotsCount { get; }
}
