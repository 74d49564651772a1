/*
 * String extension methods that encrypt text to Base64 and decrypt it back with Rijndael in CBC
 * mode. Both derive a 256-bit key from a password, using a built-in default when none is given,
 * together with a fixed initialization vector. Encrypt and Decrypt therefore round-trip only when
 * they are given the same password.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace LMS.App.Infrastructure.Helper.Encryption
{
    public static class SimpleEncryption
    {
        /// <summary>
        /// Its UTF-8 bytes become the IV, so it must encode to exactly 16 bytes, the default
        /// Rijndael block size.
        /// </summary>
        private const string initVector = "IV_PLACEHOLDER16";
        private const int keysize = 256;
        private const string defaultPassword = "DEFAULT_PASSWORD_PLACEHOLDER";

        public static string Encrypt(this string value, string password = "")
        {
            // Null, empty or whitespace input is returned unchanged, neither encrypted nor
            // encoded.
            if (string.IsNullOrWhiteSpace(value))
            {
                return value;
            }

            if (string.IsNullOrWhiteSpace(password))
            {
                password = defaultPassword;
            }

            var initVectorBytes = Encoding.UTF8.GetBytes(initVector);
            var valueBytes = Encoding.UTF8.GetBytes(value);

            // With a null salt the key depends only on the password; together with the fixed IV,
            // the same text and password always produce the same output.
            using (var passwordv = new PasswordDeriveBytes(password, null))
            {
                // keysize / 8 gives 32 bytes, which is a 256-bit key.
                var keyBytes = passwordv.GetBytes(keysize / 8);

                using (var symmetricKey = new RijndaelManaged())
                {
                    symmetricKey.Mode = CipherMode.CBC;
                    var encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);

                    using (var memoryStream = new MemoryStream())
                    {
                        using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                        {
                            cryptoStream.Write(valueBytes, 0, valueBytes.Length);
                            // FlushFinalBlock writes the padded last block, so it must run before
                            // the stream is read. Example: 3 input bytes pad to one 16-byte block,
                            // which Base64 turns into 24 characters.
                            cryptoStream.FlushFinalBlock();
                            var cipherTextBytes = memoryStream.ToArray();
                            memoryStream.Close();
                            cryptoStream.Close();
                            return Convert.ToBase64String(cipherTextBytes);
                        }
                    }
                }
            }
        }

        public static string Decrypt(this string value, string password = "")
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return value;
            }

            if (string.IsNullOrWhiteSpace(password))
            {
                password = defaultPassword;
            }

            var initVectorBytes = Encoding.UTF8.GetBytes(initVector);
            // Input that is not valid Base64 throws FormatException here.
            var valueBytes = Convert.FromBase64String(value);

            using (var passwordv = new PasswordDeriveBytes(password, null))
            {
                var keyBytes = passwordv.GetBytes(keysize / 8);

                using (var symmetricKey = new RijndaelManaged())
                {
                    symmetricKey.Mode = CipherMode.CBC;
                    var decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);

                    using (var memoryStream = new MemoryStream(valueBytes))
                    {
                        using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                        {
                            // Padding makes the ciphertext at least as long as the plaintext, so a
                            // buffer of the ciphertext's length always has room for it.
                            var plainTextBytes = new byte[valueBytes.Length];
                            // Read may return less than one call asked for, so it is repeated
                            // until the end of the stream.
                            var decryptedByteCount = 0;
                            int readByteCount;
                            while ((readByteCount = cryptoStream.Read(plainTextBytes, decryptedByteCount, plainTextBytes.Length - decryptedByteCount)) > 0)
                                decryptedByteCount += readByteCount;
                            memoryStream.Close();
                            cryptoStream.Close();
                            // Only the bytes actually read are decoded, so the unused tail of the
                            // buffer is dropped.
                            return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                        }
                    }
                }
            }
        }
    }
}
