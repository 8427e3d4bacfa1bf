/*
 * A separate, smaller analytics contract covering app launch, retention from an install timestamp,
 * payments, deposits, level reached and tutorial completion. Payment revenue is a float, while
 * quantity is a string.
 */
using DorbeRo.VO;

namespace DorbeRo.Managers
{
    public interface IAFAnalyticManager
    {
        void Init();
        void TrackAppLaunch();
        void RetentionDay(long installTimeStamp);
        void Payment(string currency, float revenue, string quantity, string idPayment);
        void Deposit(string currency, float revenue, int purchaseSequenceNumber);
        void ReachedLevel(int level);
        void CompleteTutorial(int level);
    }
}
