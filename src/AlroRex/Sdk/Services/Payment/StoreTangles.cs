namespace UnityEngine.Purchasing.Security
{
    // The obfuscated store keys for local receipt validation. No store key is part of this build, so the data is
    // empty and the validator refuses every receipt.
    public class GooglePlayTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }

    public class AppleTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }
}
