using System;
using System.Linq;
using System.Web;
using System.Security.Cryptography;

/// <summary>
/// Summary description for CryptoGraphy
/// </summary>
public static class CryptoGraphy
{
    // The key of the single-argument overloads is the SecurityKey setting (appSettings), not a value in the source.
    private static string _securityKey { get { return System.Configuration.ConfigurationManager.AppSettings["SecurityKey"]; } }

    public static string EncryptText(string PlainText) { return EncryptText(PlainText, _securityKey); }

    // Gets the Encrypt from the PlainText using the given key
    public static string EncryptText(string PlainText, string key)
    {
        //Converting PlainText to Byte Array
        byte[] PlainTextBytes = System.Text.Encoding.UTF8.GetBytes(PlainText);

        //using MD5 Algo , We Create a Hasedkey
        MD5CryptoServiceProvider HashedKey = new MD5CryptoServiceProvider();
        // MD5 turns a key string of any length into 16 bytes, which TripleDES accepts as its key
        // size.
        byte[] HashedKeyBytes = HashedKey.ComputeHash(System.Text.Encoding.UTF8.GetBytes(key));
        HashedKey.Clear();

        //Encryption Algo TripleDes
        TripleDESCryptoServiceProvider TripleDes = new TripleDESCryptoServiceProvider();
        TripleDes.Key = HashedKeyBytes;
        // ECB uses no IV, so the same plaintext and key always give the same Base64 output.
        // DecryptText must keep the same mode, padding and key hashing.
        TripleDes.Mode = CipherMode.ECB;
        TripleDes.Padding = PaddingMode.PKCS7;
        ICryptoTransform CryptoTransform = TripleDes.CreateEncryptor();
        // PKCS7 pads to 8-byte blocks. For example, 5 UTF-8 bytes become 8 cipher bytes (12 Base64
        // characters), and 8 bytes become 16 (24 characters).
        byte[] CipherTextBytes = CryptoTransform.TransformFinalBlock(PlainTextBytes, 0, PlainTextBytes.Length);
        TripleDes.Clear();
        return Convert.ToBase64String(CipherTextBytes, 0, CipherTextBytes.Length);

    }

    // Gets the plain text from the Cryptography tect
    public static string DecryptText(string CipherText) { return DecryptText(CipherText, _securityKey); }

    /// <summary>
    /// Inverse of EncryptText. FromBase64String throws on non-Base64 input, and a wrong key usually
    /// surfaces as a padding CryptographicException at TransformFinalBlock.
    /// </summary>
    public static string DecryptText(string CipherText, string key)
    {
        //Converting CipherText to Byte Array
        byte[] CipherTextBytes = Convert.FromBase64String(CipherText);

        //using MD5 Algo , We Create a Hasedkey
        MD5CryptoServiceProvider HashedKey = new MD5CryptoServiceProvider();
        byte[] HashedKeyBytes = HashedKey.ComputeHash(System.Text.Encoding.UTF8.GetBytes(key));
        HashedKey.Clear();

        //Encryption Algo TripleDes
        TripleDESCryptoServiceProvider TripleDes = new TripleDESCryptoServiceProvider();
        TripleDes.Key = HashedKeyBytes;
        TripleDes.Mode = CipherMode.ECB;
        TripleDes.Padding = PaddingMode.PKCS7;
        ICryptoTransform CryptoTransform = TripleDes.CreateDecryptor();
        byte[] PlainTextBytes = CryptoTransform.TransformFinalBlock(CipherTextBytes, 0, CipherTextBytes.Length);
        TripleDes.Clear();
        return System.Text.Encoding.UTF8.GetString(PlainTextBytes);

    }
}
