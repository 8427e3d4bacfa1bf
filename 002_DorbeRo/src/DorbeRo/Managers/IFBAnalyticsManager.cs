/*
 * Analytics contract for retention days from an install timestamp, payments, deposits carrying a
 * purchase sequence number, reached levels and completed tutorials.
 */
using UnityEngine;

namespace DorbeRo.Managers
{
    public interface IFBAnalyticsManager
    {
        void RetentionDay(long installTimeStamp);

        void Payment(string purchasesName, string currency, float revenue, string quantity, string idPayment);

        void Deposit(string purchasesName,string idPayment, string currency, float revenue, string quantity, int purchaseSequenceNumber);

        void ReachedLevel(int numLevel);

        void CompleteTutorial(int level);
    }
}
