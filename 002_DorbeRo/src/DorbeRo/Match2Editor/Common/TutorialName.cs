/*
 * Tutorial identifiers; none is zero, so a default value names no tutorial.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;


namespace DorbeRo.Match2Editor.Common
{
    public enum TutorialName
    {
        none,
        wof,
        powerup,
        bakery,
        starchest_1,
        starchest_2,
        slotMachine
    }
}
