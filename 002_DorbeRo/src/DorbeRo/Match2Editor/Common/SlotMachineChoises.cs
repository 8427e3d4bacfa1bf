/*
 * Slot machine outcomes numbered 0 to 5; a default value is FiveMoves, not Nothing.
 */
using UnityEngine;


namespace DorbeRo.Match2Editor.Common
{
    public enum SlotMachineChoises
    {
        FiveMoves = 0,
        Life = 1,
        SmallCoinsPack = 2,
        MediumCoinsPack = 3,
        LargeCoinsPack = 4,
        Nothing = 5
    }
}
