/*
 * Holds an AssetBundle together with an array of Unity objects.
 */
using UnityEngine;

public class AssetData
{
    public AssetBundle asset;
    public Object[] objects;
}
