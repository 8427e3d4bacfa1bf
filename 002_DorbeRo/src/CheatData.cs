/*
 * Serializable set of a name label, an integer amount, and plus and minus buttons.
 */
using TMPro;
using UnityEngine.UI;

[System.Serializable]
public class CheatData
{
    public TextMeshProUGUI Name;
    public int Amount;
    public Button Plus;
    public Button Minus;
}
