using System;

namespace DorbeRo.VO
{
    /// <summary>
    /// A level's config as LevelConfigManager reads it from JSON, per level and mode.
    /// </summary>
    [Serializable]
    public class LevelConfigVO
    {
    }
}
