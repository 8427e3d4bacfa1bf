/*
 * Message panel view component with no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.HUD
{
    public class MessagePanelView : MonoBehaviour
    {
    }
}
