/*
 * Savable quick-tip state fed by booster-use and lose reports; CalculateHelpBooster returns an
 * item id paired with a flag.
 */
using System;

namespace DorbeRo.Managers
{
    public interface IQuickTipManager : ISavableManager
    {
        bool IsAvailable();
        void ReportBoosterUsed();
        void ReportLose();
        void ValidateAvailability();
        Tuple<DorbeRo.Enums.GeneralItemId, bool> CalculateHelpBooster();
    }
}
