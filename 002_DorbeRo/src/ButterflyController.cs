/*
 * Snaps the object to a random stored rotation when an animation ends.
 */
using System.Collections.Generic;

using UnityEngine;

public class ButterflyController: MonoBehaviour
{
    [SerializeField]
    private List<Vector3> _angels = new List<Vector3>();

	public void OnAnimationEnd()
    {
        transform.localEulerAngles = _angels[Random.Range(0, _angels.Count)];
    }
}
