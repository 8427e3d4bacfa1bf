/*
 * A fixed progress setup: it shows a "Loading" label and clouds, hides the slider when progress
 * starts, and ignores updates and the end call.
 */
using UnityEngine.UI;

public class LoadingCloudsProgressBar : IProgress
{
    public float tipsTimeout => -1f;
    public string loadingText => "Loading";
    public float loadingTextX => 270;
    public string progressText => null;
    public string percentText => null;
    public bool showClouds => true;

    public void StartProgress(Slider slider, int[] mb)
    {
        slider.gameObject.SetActive(false);
    }

    public void UpdateProgress(int index, float loadedProgress) { }

    public void EndProgress() { }
}
