/// <summary>
/// PayloadEncryption is zero; DatagramEncryption is set explicitly to ten, leaving a gap.
/// </summary>
public enum EncryptionMode
{
    PayloadEncryption,
    DatagramEncryption = 10,
}
