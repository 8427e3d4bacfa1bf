/*
 * An empty MonoBehaviour subclass that adds no fields or behaviour.
 */
using UnityEngine;

namespace Base.UI
{
    public class AcyncLoadChildView : MonoBehaviour
    {
    }
}
