/*
 * Drives the Animator's Pressed flag from pointer input: true while a pointer is held down on this
 * UI element, false on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonWithAnimation : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] private Animator _animator;

    public void OnPointerDown(PointerEventData eventData)
    {
        this._animator.SetBool("Pressed", true);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this._animator.SetBool("Pressed", false);
    }
}
