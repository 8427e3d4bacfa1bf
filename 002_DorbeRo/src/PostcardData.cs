/*
 * Mutable holder tying a texture to its collection and postcard ids.
 */
using System;
using UnityEngine;

[Serializable]
public class PostcardData
{
    public string CollectionId { get; set; }
    public string PostcardId { get; set; }
    public Texture Texture { get; set; }
}
