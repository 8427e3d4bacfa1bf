/*
 * Holds only the per-booster selection map keyed by GeneralItemId.
 */
using System.Collections.Generic;
using DorbeRo.Enums;

namespace DorbeRo.Managers
{
    public interface ILevelConfigurationManager
    {
        Dictionary<GeneralItemId, bool> SelectedBooster { get; set; }

    }
}
