// Stand-in for Unity IAP receipt validation (billing): without store keys no receipt can be verified, so Validate always throws.
using System;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt { }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public class CrossPlatformValidator
    {
        private readonly byte[] googlePublicKey;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            this.googlePublicKey = googlePublicKey;
        }

        // The stand-in carries no store signature check, so no receipt is ever accepted.
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            if (string.IsNullOrEmpty(unityIAPReceipt)) throw new IAPSecurityException("Empty receipt");
            if (googlePublicKey == null || googlePublicKey.Length == 0) throw new IAPSecurityException("No store public key: the receipt cannot be verified");
            throw new IAPSecurityException("Receipt signature cannot be verified");
        }
    }
}
