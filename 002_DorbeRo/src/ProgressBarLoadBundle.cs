/*
 * Displays download progress for one or more bundles as text and a filled image.
 */
using TelreVex.Wonderland;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarLoadBundle : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _progressText = null;
    [SerializeField] private TextMeshProUGUI _percentText = null;
    [SerializeField] private Image _sliderFill = null;

    public void Clear()
    {
        _progressText.text = string.Empty;
        _percentText.text = string.Empty;
        _sliderFill.fillAmount = 0;
    }

    /// <summary>
    /// When maxIndex is 1, only the percent goes into the progress text and _percentText is left
    /// alone. Otherwise the progress text reads, for example, "2 / 5" and the percent goes to
    /// _percentText. progress is used directly as the fill amount, so 0.4 fills 40%.
    /// </summary>
    public void UpdateProgress(int currentIndex, int maxIndex, float progress)
    {
        if (maxIndex == 1)
        {
            _progressText.text = string.Format($"{Helper.PercentToString(progress)}");
        }
        else
        {
            _progressText.text = $"{currentIndex} / {maxIndex}";
            _percentText.text = string.Format($"{Helper.PercentToString(progress)}");
        }

        _sliderFill.fillAmount = progress;
    }
}
