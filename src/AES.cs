using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES-CBC with PKCS7 padding; the key is the UTF-8 bytes of the key string (32 gives AES-256)
/// and the IV the first 16 bytes of the iv string. Ciphertext travels as Base64.
/// </summary>
public class AES
{
    private readonly byte[] key;
    private readonly byte[] iv = new byte[16];

    public AES(string key, string iv)
    {
        this.key = Encoding.UTF8.GetBytes(key);
        byte[] ivBytes = Encoding.UTF8.GetBytes(iv);
        Array.Copy(ivBytes, this.iv, Math.Min(16, ivBytes.Length));
    }

    public string Encrypt(string text)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv, PaddingMode.PKCS7));
        }
    }

    /// <summary>
    /// Returns string.Empty for anything that does not decrypt with this key and IV.
    /// </summary>
    public string Decrypt(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        try
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), iv, PaddingMode.PKCS7));
            }
        }
        catch (FormatException)
        {
            return string.Empty;
        }
        catch (CryptographicException)
        {
            return string.Empty;
        }
    }
}
