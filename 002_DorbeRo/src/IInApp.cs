/*
 * Describes an in-app purchase service with setup and observer calls, and purchase start, finish
 * and restore by id. It also offers info lookup by index or by id, and PurchaseFailed and
 * PurchaseSucceeded events that carry a string.
 */
using System;
using System.Collections.Generic;

public interface IInApp
    {
        event Action<string> PurchaseFailed;
        event Action<string> PurchaseSucceeded;

        void Initialize();
        void AddObservers();
        void RemoveObservers();

        bool CanStartPurchase(string purchaseId);

        void RestorePurchases();
        void StartPurchase(string id);
        void FinishPurchase(string id);
        void LoadPurchasedInfo(List<string> purchasesId);

        string GetInfo(int index);
        string GetInfo(string id);
    }
