/*
 * Greys out a UI Image during a tutorial and restores it afterwards. Init must run first to
 * capture the image, its raycast flag and its material. StartTutorial dims the image and blocks
 * clicks. Either EndTutorial overload restores the material, and may restore click handling.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class TutorialLockerImage : MonoBehaviour, ITutorialLocker
{
    private Image _element;
    private Text _text;
    private bool _isRaycast;
    private Material _baseMaterial;

    
    public void Init(object component)
    {
        _element = component as Image;
        _isRaycast = _element.raycastTarget;

        _baseMaterial = _element.material;
        
    }

    public void StartTutorial()
    {
        // The material named Rocket is dimmed by a one-second colour tween and keeps its material.
        // A texture named sparkle1 keeps its look.
        if (_element.material.name == "Rocket")
            _element.DOColor(new Color(0.52f, 0.52f, 0.52f), 1);
        else if (_element.mainTexture.name != "sparkle1")
            _element.material = TutorialGame.grayscaleMaterial;

        _element.raycastTarget = false;
    }

    public void EndTutorial()
    {
        SetBaseMaterial();
        _element.raycastTarget = _isRaycast;
    }

    public void EndTutorial(bool enableInteractive = true)
    {
        SetBaseMaterial();
        if (enableInteractive)
            _element.raycastTarget = _isRaycast;
    }

    private void SetBaseMaterial()
    {
        if (_element == null) return;
        try
        {
            // A captured default UI material is stored back as null, so the Image falls back to
            // its default.
            _element.material = _baseMaterial.name.Contains("Default UI Material") ? null : _baseMaterial;
            if (_element.material.name == "Rocket")
                _element.color = Color.white;
        }
        catch (System.Exception e)
        {
            CustomDebugLogger.DebugLogger.W(e.Message, CustomDebugLogger.LogColor.pink);
            throw;
        }
    }

}
