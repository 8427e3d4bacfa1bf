/*
 * Analytics contract: initialize, start and end sessions, and record a real-money payment with
 * local and dollar prices.
 */
namespace DorbeRo.Managers
{
    public interface IDTDAnalyticManager
    {
        void  Init();
        void  StartSession();
        void  EndSession();
        void RealPayment(string paymentId, decimal purchasePrice, double absolutePriceInDollar, string purchaseName, string currencyISOCode);
    }
}
