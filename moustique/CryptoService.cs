/*
 * Encrypts and decrypts strings with AES, giving Base64 text laid out as the IV followed by the
 * cipher text. Both directions build their Aes object through CreateAes, so text decrypts only
 * with the same hash and the salt given to the constructor.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace moustique
{
    /// <summary>
    /// Encrypts the stored token with AES; the key is derived from the hash and the salt.
    /// Each cipher text carries its own random IV in front (the app passes no iv).
    /// </summary>
    public class CryptoService
    {
        private readonly byte[] _salt;

        public CryptoService(string salt)
        {
            _salt = Encoding.UTF8.GetBytes(salt);
        }

        public string Encrypt(string plainText, string hash, string iv)
        {
            if (plainText == null)
            {
                return null;
            }
            using (var aes = CreateAes(hash))
            using (var stream = new MemoryStream())
            {
                // The random IV from Aes.Create goes in front; Decrypt reads exactly BlockSize/8
                // bytes (16 for AES) back off the front.
                stream.Write(aes.IV, 0, aes.IV.Length);
                // Disposing the CryptoStream writes the final padded block, which must happen
                // before stream.ToArray below.
                using (var crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    var bytes = Encoding.UTF8.GetBytes(plainText);
                    crypto.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        public string Decrypt(string cipherText, string hash, string iv)
        {
            if (cipherText == null)
            {
                return null;
            }
            // The input must be Base64 holding at least the IV; a wrong hash or salt usually fails
            // at TransformFinalBlock on the padding.
            var data = Convert.FromBase64String(cipherText);
            using (var aes = CreateAes(hash))
            {
                var ivBytes = new byte[aes.BlockSize / 8];
                Array.Copy(data, ivBytes, ivBytes.Length);
                using (var decryptor = aes.CreateDecryptor(aes.Key, ivBytes))
                {
                    var plain = decryptor.TransformFinalBlock(data, ivBytes.Length, data.Length - ivBytes.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        private Aes CreateAes(string hash)
        {
            var aes = Aes.Create();
            // PBKDF2 with 10000 iterations gives a 32-byte key (AES-256); the same hash and salt
            // always give the same key.
            using (var derive = new Rfc2898DeriveBytes(hash, _salt, 10000))
            {
                aes.Key = derive.GetBytes(32);
            }
            return aes;
        }
    }
}
