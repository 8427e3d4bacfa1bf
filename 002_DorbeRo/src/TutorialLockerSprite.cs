/*
 * Swaps a SpriteRenderer to the grayscale material during a tutorial and back afterwards; Init
 * must run first to capture the material to restore.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class TutorialLockerSprite : MonoBehaviour, ITutorialLocker
{
    private SpriteRenderer _element;
    private Material       _baseMaterial;

    public void Init(object component)
    {
        _element = component as SpriteRenderer;
        _baseMaterial = _element.material;
    }

    public void StartTutorial()
    {  
        // Setting sharedMaterial does not create a per-renderer material instance.
        _element.sharedMaterial = TutorialGame.grayscaleMaterial;
    }

    public void EndTutorial()
    {
        SetBaseMaterial();
    }

    private void SetBaseMaterial()
    {
        _element.material = _baseMaterial;
    }
}
