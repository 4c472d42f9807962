/*
 * Static helpers for Triple DES in ECB mode with PKCS7 padding, keyed by the UTF-8 bytes of a key
 * string. Encrypt turns UTF-8 text into Base64 ciphertext and Decrypt reverses it, so text
 * round-trips only when both calls use the same key.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace PriviNia.Core.ServiceDatabase
{
    public class StaticEncryption
    {
        public static string Encrypt(string input, string key)
        {
            byte[] inputArray = System.Text.Encoding.UTF8.GetBytes(input);
            // The UTF-8 key must come to 16 or 24 bytes, or setting Key throws. For example, 24
            // ASCII characters make 24 bytes, but each non-ASCII character takes more than one
            // byte.
            TripleDESCryptoServiceProvider tripleDESCryptoProvider = new TripleDESCryptoServiceProvider() { Key = System.Text.Encoding.UTF8.GetBytes(key), Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 };
            // PKCS7 pads the input to whole 8-byte blocks. A 5-byte input gives 8 bytes of
            // ciphertext, and an 8-byte input gives 16 because a full padding block is added.
            byte[] resultArray = tripleDESCryptoProvider.CreateEncryptor().TransformFinalBlock(inputArray, 0, inputArray.Length);
            tripleDESCryptoProvider.Clear();

            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        public static string Decrypt(string input, string key)
        {
            // The input must be valid Base64, or FromBase64String throws before any decryption
            // happens.
            byte[] inputArray = Convert.FromBase64String(input);
            TripleDESCryptoServiceProvider tripleDESCryptoProvider = new TripleDESCryptoServiceProvider() { Key = System.Text.Encoding.UTF8.GetBytes(key), Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 };
            byte[] resultArray = tripleDESCryptoProvider.CreateDecryptor().TransformFinalBlock(inputArray, 0, inputArray.Length);
            tripleDESCryptoProvider.Clear();
            return System.Text.Encoding.UTF8.GetString(resultArray);
        }
    }
}
