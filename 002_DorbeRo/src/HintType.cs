/*
 * Hint presentation styles, from rectangle and bubble to three dialog sizes and flash.
 */
using UnityEngine;

public enum HintType
{
    Rectangle,
    Bubble,
    DialogSmall,
    DialogMedium,
    DialogBig,
    Flash
}
