using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DALRINOR.Common.PCL.Security
{
    /// <summary>Hashes (SHA-1, 40 hex digits) and reversible encryption (AES) of texts.</summary>
    public static class Security
    {
        public static string CreateHashString(byte[] data)
        {
            using (var sha = SHA1.Create())
                return Hex(sha.ComputeHash(data));
        }

        /// <summary>
        /// Null text hashes the same as empty text.
        /// </summary>
        public static string CreateHashString(string text) => CreateHashString(Encoding.UTF8.GetBytes(text ?? string.Empty));

        /// <summary>Hash of a secret salted with a name (e.g. a password with its user name).</summary>
        public static string CreateHashString(string salt, string text) => CreateHashString((salt ?? string.Empty).ToLowerInvariant() + "\u001f" + text);

        public static string CreateHashString(FileInfo file)
        {
            using (var sha = SHA1.Create())
            using (var stream = file.OpenRead())
                return Hex(sha.ComputeHash(stream));
        }

        /// <summary>Encrypts <paramref name="plainText"/> with a key derived from <paramref name="key"/>; base64 text.</summary>
        public static string ReversableEncrypt(string key, string plainText)
        {
            using (var aes = CreateAes(key))
            {
                // A fresh random IV on every call makes equal texts encrypt differently. The IV is
                // stored in front of the ciphertext.
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                {
                    var plain = Encoding.UTF8.GetBytes(plainText ?? string.Empty);
                    var cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    // For example, 5 bytes of text pad to one 16-byte block, so the output is 16 +
                    // 16 = 32 bytes, or 44 base64 characters.
                    var output = new byte[aes.IV.Length + cipher.Length];
                    Buffer.BlockCopy(aes.IV, 0, output, 0, aes.IV.Length);
                    Buffer.BlockCopy(cipher, 0, output, aes.IV.Length, cipher.Length);
                    return Convert.ToBase64String(output);
                }
            }
        }

        /// <summary>Reverses <see cref="ReversableEncrypt"/>; a wrong key or damaged text throws CryptographicException.</summary>
        public static string ReversableDecrypt(string key, string cipherText)
        {
            byte[] input;
            try
            {
                input = Convert.FromBase64String(cipherText ?? string.Empty);
            }
            catch (FormatException e)
            {
                // Bad base64 is reported as CryptographicException, so callers handle a single
                // exception type.
                throw new CryptographicException("The encrypted text is not valid.", e);
            }
            using (var aes = CreateAes(key))
            {
                // A 128-bit block gives a 16-byte IV. The input must hold the IV plus at least one
                // more byte.
                var ivLength = aes.BlockSize / 8;
                if (input.Length <= ivLength)
                    throw new CryptographicException("The encrypted text is not valid.");
                var iv = new byte[ivLength];
                Buffer.BlockCopy(input, 0, iv, 0, ivLength);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(input, ivLength, input.Length - ivLength));
            }
        }

        private static Aes CreateAes(string key)
        {
            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            using (var sha = SHA256.Create())
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
            return aes;
        }

        private static string Hex(byte[] hash)
        {
            var text = new StringBuilder(hash.Length * 2);
            foreach (var b in hash)
                text.Append(b.ToString("x2"));
            return text.ToString();
        }
    }
}
