/*
 * Encrypts and decrypts strings with AES, using a 256-bit key that PBKDF2 derives from a constant
 * passphrase and salt with 1000 iterations, so every call gets the same key. Encrypt and Decrypt
 * share one layout: the IV bytes first, then the ciphertext, all Base64-encoded.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace EvroLor.Utils
{
    /// <summary>
    /// Symmetrische Verschlüsselung (AES) für gespeicherte Verbindungsdaten und NTSIDs.
    /// Der Text wird mit einem zufälligen IV verschlüsselt und als Base64 (IV + Daten) geliefert.
    /// </summary>
    public class Cryptor
    {
        private const string PASSPHRASE = "EvroLor Solutions Cryptor";
        private static readonly byte[] SALT = Encoding.UTF8.GetBytes("EvroLor.Utils.Cryptor");

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            using (var keyBytes = new Rfc2898DeriveBytes(PASSPHRASE, SALT, 1000))
            {
                aes.Key = keyBytes.GetBytes(32);
            }
            return aes;
        }

        public string Encrypt(string plainText)
        {
            using (Aes aes = CreateAes())
            using (var ms = new MemoryStream())
            {
                // A fresh random IV per call makes equal plaintexts encrypt differently; it is
                // written ahead of the data so Decrypt can read it back.
                aes.GenerateIV();
                ms.Write(aes.IV, 0, aes.IV.Length);
                using (var cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(plainText);
                    cs.Write(data, 0, data.Length);
                }
                // Runs after the CryptoStream is disposed, which writes the padded final block.
                // With PKCS7 padding, three UTF-8 bytes fill one 16-byte block; adding the 16-byte
                // IV gives 32 bytes, or 44 Base64 characters.
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public string Decrypt(string cipherText)
        {
            byte[] all = Convert.FromBase64String(cipherText);
            using (Aes aes = CreateAes())
            {
                // BlockSize is 128 bits, so the first 16 bytes are the IV and the rest is
                // ciphertext.
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(all, iv, iv.Length);
                aes.IV = iv;
                using (var ms = new MemoryStream(all, iv.Length, all.Length - iv.Length))
                using (var cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var reader = new StreamReader(cs, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
