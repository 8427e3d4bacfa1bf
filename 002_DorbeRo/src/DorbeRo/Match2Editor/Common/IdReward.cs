using System;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

namespace  DorbeRo.Match2Editor.Common
{
    [Serializable]
    public enum IdReward
    {
        none = -1,
        infinitiLives = 0,
        coin = 1,
        linePowerUp = 2,
        bombPowerUp = 3,
        colorBombPowerUp = 4,
        mixerAbility = 5,
        rollerPinAbility = 6,
        lives = 7,
        jackpot = 8,
        steps5 = 9,
        fillLives = 10,
        spin = 11
    }
}
