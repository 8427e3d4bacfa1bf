/*
 * Works like the clouds variant but with showClouds false: a fixed "Loading" label, the slider
 * hidden on start, and updates and the end call ignored.
 */
using UnityEngine.UI;

public class LoadingProgressBar : IProgress
{
    public float tipsTimeout => -1f;
    public string loadingText => "Loading";
    public float loadingTextX => 270;
    public string progressText => null;
    public string percentText => null;
    public bool showClouds => false;

    public void StartProgress(Slider slider, int[] mb)
    {
        slider.gameObject.SetActive(false);
    }

    public void UpdateProgress(int index, float loadedProgress) { }

    public void EndProgress() { }
}
