/*
 * Locks or unlocks interaction by toggling an Image, and raises a matching static event after each
 * change. Awake stores the Image in a static field, so an instance must have woken before either
 * static method is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractionLocker : MonoBehaviour
{
    public delegate void InteractionDisabled();
    public static event InteractionDisabled OnInteractionDisabled;

    public delegate void InteractionEnabled();
    public static event InteractionEnabled OnInteractionEnabled;

    private static Image _locker;

    private void Awake()
    {
        _locker = GetComponent<Image>();
    }

    public static void DisableInteraction()
    {
        _locker.enabled = true;
        if (OnInteractionDisabled != null)
            OnInteractionDisabled();
    }

    public static void EnableInteraction()
    {
        _locker.enabled = false;
        if (OnInteractionEnabled != null)
            OnInteractionEnabled();
    }
}
