// Stand-in for UnityEngine.Purchasing.Security (Unity IAP receipt validation): accepts only receipts the stand-in store issued; anything else is rejected as invalid.
using System;
using System.Text.RegularExpressions;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException() { }
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string transactionID { get; }
        string productID { get; }
    }

    internal sealed class TestStoreReceipt : IPurchaseReceipt
    {
        public string transactionID { get; set; }
        public string productID { get; set; }
    }

    /// <summary>The store keys; the stand-in has none.</summary>
    public static class GooglePlayTangle
    {
        public static byte[] Data() => new byte[0];
    }

    public static class AppleTangle
    {
        public static byte[] Data() => new byte[0];
    }

    public class CrossPlatformValidator
    {
        private static readonly Regex _field = new Regex("\"(\\w+)\":\"([^\"]*)\"");

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            if (string.IsNullOrEmpty(unityIAPReceipt)) throw new IAPSecurityException("Empty receipt");
            string store = null, transaction = null, payload = null;
            foreach (Match m in _field.Matches(unityIAPReceipt))
            {
                switch (m.Groups[1].Value)
                {
                    case "Store": store = m.Groups[2].Value; break;
                    case "TransactionID": transaction = m.Groups[2].Value; break;
                    case "Payload": payload = m.Groups[2].Value; break;
                }
            }
            if (store != "TestStore" || !TestStore.Issued(transaction)) throw new IAPSecurityException("Receipt not issued by this store");
            return new IPurchaseReceipt[] { new TestStoreReceipt { transactionID = transaction, productID = payload } };
        }
    }
}
