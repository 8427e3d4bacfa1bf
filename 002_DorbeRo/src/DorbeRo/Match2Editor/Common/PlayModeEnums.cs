/*
 * Play modes, with None first so a default value means no mode.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace DorbeRo.Match2Editor.Common
{
    public enum PlayModeEnums
    {
        None,
        Standard,
        LastEpisode,
        HillClimb,
        StarChest
    }
}
