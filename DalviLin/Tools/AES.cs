using System.IO;
using System.Security.Cryptography;
using DalviLin.Data;

namespace DalviLin.Tools
{
    /// <summary>
    /// AES-CBC with PKCS7 padding over UTF-8 text.
    /// </summary>
    public static class AES
    {
        public static byte[] EncryptStringToBytes_Aes(string plain, byte[] key, byte[] iv)
        {
            using (Aes aes = Aes.Create())
            using (ICryptoTransform enc = aes.CreateEncryptor(key, iv))
            {
                byte[] data = ObjectExtension.Utf8Encoding.GetBytes(plain);
                // One TransformFinalBlock call pads the whole text up to a 16-byte multiple, so 20
                // UTF-8 bytes become 32 and 16 bytes also become 32.
                return enc.TransformFinalBlock(data, 0, data.Length);
            }
        }

        public static string DecryptStringFromBytes_Aes(byte[] cipher, byte[] key, byte[] iv)
        {
            // Throws CryptographicException when the padding does not check out, as with a wrong
            // key or IV.
            using (Aes aes = Aes.Create())
            using (ICryptoTransform dec = aes.CreateDecryptor(key, iv))
                return ObjectExtension.Utf8Encoding.GetString(dec.TransformFinalBlock(cipher, 0, cipher.Length));
        }
    }
}
