/*
 * Serializable pairing of a layer number with a GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public struct Layer
{
    public int numLayer;
    public GameObject go;
}
