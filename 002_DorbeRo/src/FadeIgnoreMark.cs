using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marks an object (a booster button) whose images stay bright while FadeManager dims the rest.
/// </summary>
public class FadeIgnoreMark : MonoBehaviour
{
    public List<Image> ImageList => new List<Image>(GetComponentsInChildren<Image>());
}
