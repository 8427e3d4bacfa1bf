/*
 * Extends the cheat fields with left and right arrow buttons.
 */
using TMPro;
using UnityEngine.UI;

[System.Serializable]
public class CheatSwitchedData : CheatData
{
    public Button ArrowLeft;
    public Button ArrowRight;
}
