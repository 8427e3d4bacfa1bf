/*
 * Savable bank state and purchase hooks: the last purchase price and date, a flag named for
 * disabling purchase confirmation, a purchase sequence number, the current Promo, pack items from
 * BankManager.ProductItems, and transaction locations as strings. Success, failure and
 * connection-error hooks take a callback; OnProcessingBuy takes none.
 */
using System;
using System.Collections.Generic;
using DorbeRo.Managers;
using DorbeRo.VO;

namespace DorbeRo.Managers
{
    public interface IBankManager : ISavableManager
    {
        float BankLastPurchasePrice { get; set; }
        DateTime BankLastPurchaseDate { get; set; }
        bool BankDisableConfirmPurchase { get; set; }
        int PurchaseSequenceNumber { get; set; }
        Promo Promo { get; set; }
        BankManager.ProductItems PackItems { get; }
        List<string> BankTransactionLocations { get; set; }

        void OnSuccessBuy(System.Action callback, bool callSuccessWindow);
        void OnFailedBuy(System.Action callback);
        void OnProcessingBuy();
        void OnInternetConnectionError(System.Action callback);
        void UpdateLastPurchasePrice(float price);
    }
}
