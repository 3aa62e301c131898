/// <summary>
/// Decrypts the program's encrypted model and shader bundles. The key and the cipher are the program's
/// own means of hiding its resources, which are not part of this tree: no decryption is done here, and
/// AESDecrypt answers null, which its callers treat as a failed download.
/// </summary>
public static class AESEncryption
{
    public static byte[] AESDecrypt(byte[] data, string key)
    {
        return null;
    }
}
