/*
 * Reward animation tied to an episode and level. StartAnimation and MakeFlyAnimation return
 * IEnumerator, suiting Unity coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public interface IRewardAnimation
{
    int episode { get; set; }
    int level { get; set; }

    IEnumerator StartAnimation();
    IEnumerator MakeFlyAnimation();
    void ScaleAnimation();
    void SetTarget(Vector3 target, Vector3 secondaryTarget = default(Vector3));
}
