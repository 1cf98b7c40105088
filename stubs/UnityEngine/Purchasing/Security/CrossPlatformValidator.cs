// Stand-in for Unity IAP's receipt validation: without a store key no receipt can be proven, so all are refused.
using System;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public class CrossPlatformValidator
    {
        private readonly byte[] _googlePublicKey;
        private readonly byte[] _appleRootCert;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            _googlePublicKey = googlePublicKey;
            _appleRootCert = appleRootCert;
        }

        /// <summary>
        /// Never returns a receipt: every call ends in IAPSecurityException, while Unity's
        /// validator checks the store signature and returns the parsed purchase receipts.
        /// </summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            if (string.IsNullOrEmpty(unityIAPReceipt))
            {
                throw new IAPSecurityException("Empty receipt");
            }
            if (_googlePublicKey.Length == 0 && _appleRootCert.Length == 0)
            {
                throw new IAPSecurityException("No store key to check the receipt's signature");
            }
            throw new IAPSecurityException("The receipt carries no signature this validator can check");
        }
    }
}
