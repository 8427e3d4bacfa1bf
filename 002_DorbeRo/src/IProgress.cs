/*
 * Describes a loading progress source with texts, tips timeout and clouds flag. It drives a Slider
 * through StartProgress with an int array, then UpdateProgress by index, then EndProgress.
 */
using UnityEngine;
using UnityEngine.UI;

public interface IProgress
{
    float tipsTimeout { get; }

    string loadingText { get; }
    float loadingTextX { get; }

    string progressText { get; }

    string percentText { get; }

    bool showClouds { get; }

    void StartProgress(Slider slider, int[] mb);
    void UpdateProgress(int index, float loadedProgress);
    void EndProgress();
}
