/*
 * Direction an element hides toward. none = 0 is the default.
 */
using UnityEngine;

public enum HideTo
{
    none = 0,
    top,
    right,
    left,
    down
}
