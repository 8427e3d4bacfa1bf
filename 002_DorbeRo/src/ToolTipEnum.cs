/*
 * Tooltip identifiers starting at gameLogo = 0, each later member one higher.
 */
using UnityEngine;

[System.Serializable]
public enum ToolTipEnum
{
    gameLogo = 0,
    tubeCreation,
    colorWheelCreation,
    funTip_1,
    bombCreation,
    bombToBomb,
    gameLoop,
    levelAbility,
    rotateTube,
    funTip_2,
    hardLevel,
    preloader
}
