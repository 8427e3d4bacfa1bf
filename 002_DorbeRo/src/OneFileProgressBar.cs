/*
 * Drives a visible slider across several items. StartProgress must come first because it stores
 * the slider and the mb array that the text properties read. UpdateProgress then records the index
 * and the value, and EndProgress hides the slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class OneFileProgressBar : IProgress
{
    private const float _sliderValueForLogo = 0.116f;

    private int[] _mb;
    private Slider _slider;
    private int _index;
    
    public float tipsTimeout => 5f;
    public string loadingText => null;
    public float loadingTextX => 170;
    public string progressText => (_index + 1) + "/" + _mb.Length;
    public string percentText => Mathf.Clamp((int) (_slider.value * 100), 0, 100) + "%";
    public bool showClouds => true;

    public void StartProgress(Slider slider, int[] mb)
    {
        _slider = slider;
        _mb = mb;
        _slider.gameObject.SetActive(true);
        _slider.value = _sliderValueForLogo;
    }

    public void UpdateProgress(int index, float loadedProgress)
    {
        _index = index;
        // Clamping the constant between loadedProgress and 1 acts as a floor: 0.05 gives 0.116,
        // and 0.5 gives 0.5.
        _slider.value = Mathf.Clamp(_sliderValueForLogo, loadedProgress, 1);
    }

    public void EndProgress()
    {
        _slider.gameObject.SetActive(false);
    }
}
