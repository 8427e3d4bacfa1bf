/*
 * Pooled UI object exposing its RectTransform, GameObject and LayoutElement.
 */
using UnityEngine;
using UnityEngine.UI;

public interface IPoolObject
{
    RectTransform Transform { get; set; }
    GameObject ThisGameObject { get; }
    LayoutElement LayoutElement { get; }
}
