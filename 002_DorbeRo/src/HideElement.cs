/*
 * Serializable pairing of a name and GameObject with a trackInProgress flag.
 */
using System;
using UnityEngine;

[Serializable]
public struct HideElement
{
    public string name;
    public GameObject go;
    public bool trackInProgress;
}
