/*
 * Promo pack contract: buying the current BankProductItem pack inside a window sequence, enable
 * and UI flags, introduction and game-lose reporting, an expiry timestamp, the previous pack name
 * and an icon colour event.
 */
using System;
using Traveling.Managers.Purchasing.Common;
using Traveling.UI.Windows;

namespace DorbeRo.Managers
{
    public interface IPromoPackManager : IHUDIconPresentedManager, IInitializeManager, ISavableManager
    {
        void BuyPromo(BankProductItem pack, SequenceWindowData sequence);
        void TestTimeLeft();
        void BuySimplePackOrBundle();

        bool IsEnable { get; }
        bool IsEnableShowUI { get; }
        bool IsNeedToIntroduce { get; }
        bool IsPendingGameLose { get; }
        void ReportGameLose();
        void ReportPromoPackPresented();
        void OnChangeState();
        BankProductItem Pack { get; }
        string GetPreviousPackName { get; }
        long ExpireTimeStamp { get; }
        event Action OnIconColorChangeEvent;
    }
}
