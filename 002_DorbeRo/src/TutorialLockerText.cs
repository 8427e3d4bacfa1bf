/*
 * Greys a TextMeshPro label during a tutorial with a grayscale font material from settings and a
 * gray colour; EndTutorial restores what Init captured.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;

public class TutorialLockerText : MonoBehaviour, ITutorialLocker
{
    private TextMeshProUGUI _element;
    private Color _baseColor;
    private Material _baseMaterial;

    private Color gray = new Color(0.5f, 0.5f, 0.5f);

    public void Init(object component)
    {
        _element = component as TextMeshProUGUI;
        _baseColor = _element.color;
        _baseMaterial = _element.fontMaterial;
    }

    public void StartTutorial()
    {  
        _element.fontMaterial = GameManager.Instance.settings.textMeshProGrayScale;
        _element.color = gray;
    }

    public void EndTutorial()
    {
        _element.color = _baseColor;
        _element.fontMaterial = _baseMaterial;
    }

    /// <summary>
    /// Also restores on disable, so a label hidden mid-tutorial does not stay gray.
    /// </summary>
    private void OnDisable()
    {
        _element.color = _baseColor;
        _element.fontMaterial = _baseMaterial;
    }
}
