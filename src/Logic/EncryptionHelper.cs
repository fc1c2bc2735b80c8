/*
 * Turns a Base64 string into plaintext with AES-CBC and a key built in code. The input is the
 * 16-byte IV followed by the ciphertext. Every failure returns null, never an exception.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Snooker_Manager_POS.Logic
{
    public static class EncryptionHelper
    {
        /// <summary>
        /// Returns the UTF-8 bytes of a string built from constant parts, so every call gives the
        /// same key.
        /// </summary>
        private static byte[] GetKey()
        {
            string part1 = "ACTIVATION";
            string part2 = "-KEY-00000";
            string combined = "PLACEHOLDER-" + part1 + part2;
            return Encoding.UTF8.GetBytes(combined);
        }

        /// <summary>
        /// Returns null for null or empty input, for decoded data shorter than 16 bytes, and for
        /// any exception, such as bad Base64, a rejected key or bad padding.
        /// </summary>
        public static string Decrypt(string base64EncryptedData)
        {
            if (string.IsNullOrEmpty(base64EncryptedData))
                return null;

            try
            {
                byte[] key = GetKey();
                // Strips surrounding whitespace and trailing NUL characters so they don't make
                // FromBase64String throw.
                base64EncryptedData = base64EncryptedData.Trim().TrimEnd('\0');
                byte[] data = Convert.FromBase64String(base64EncryptedData);
                byte[] iv = new byte[16];
                
                // Fewer than 16 bytes can't hold the IV, so there is nothing to decrypt.
                if (data.Length < 16)
                    return null;

                byte[] encryptedPayload = new byte[data.Length - iv.Length];
                Array.Copy(data, 0, iv, 0, iv.Length);
                Array.Copy(data, iv.Length, encryptedPayload, 0, encryptedPayload.Length);
                
                using (Aes aesAlg = Aes.Create())
                {
                    aesAlg.Key = key;
                    aesAlg.IV = iv;
                    aesAlg.Mode = CipherMode.CBC;
                    aesAlg.Padding = PaddingMode.PKCS7;
                    
                    using (MemoryStream msDecrypt = new MemoryStream(encryptedPayload))
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, aesAlg.CreateDecryptor(), CryptoStreamMode.Read))
                    using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                    {
                        // StreamReader decodes the plaintext as UTF-8 by default, switching only
                        // if it finds a byte-order mark.
                        return srDecrypt.ReadToEnd();
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
