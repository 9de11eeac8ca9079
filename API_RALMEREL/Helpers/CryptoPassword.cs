/*
 * Static helpers for secrets: a random salt string, reversible AES string encryption with its
 * matching decryption, a hex SHA-1 digest and a BCrypt password hash. The methods share no state.
 * EncryptString and DecryptString only round-trip when both get the same key and build the same
 * fixed IV inside themselves.
 */
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace API_RALMEREL.Helpers
{
    class Encrypt
    {
        /// <summary>
        /// Metodo con el que se genera un salt para agregar al HASH del password
        /// </summary>
        public static string GenerateSalt()
        {
            string salt = "";
            // Builds 27 characters by string concatenation. GetInt32's upper bound is exclusive,
            // so each code lies in 50..89: the digits 2-9, the marks from ':' to '@', or uppercase
            // A-Y.
            for (int i = 0; i < 27; i++)
            {
                int randValue = RandomNumberGenerator.GetInt32(50, 90);
                char letter = Convert.ToChar(randValue);
                salt += letter.ToString();
            }
            return salt;
        }

        /// <summary>
        /// Metodo con el que se puede encriptar un String
        /// </summary>
        public static string EncryptString(string text, string key)
        {
            // The IV is built fresh here with fixed contents, and DecryptString builds the
            // identical array. Changing one without the other makes earlier ciphertext unreadable.
            byte[] IV = new byte[16];
            byte[] array;

            using (Aes aes = Aes.Create())
            {
                // The UTF-8 byte length of key must be 16, 24 or 32, or the Key setter throws. For
                // example, a 32-character ASCII key selects AES-256, while non-ASCII characters
                // add extra bytes.
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.IV = IV;

                ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        // Disposing the StreamWriter flushes and closes the CryptoStream, which
                        // writes the final padded block into memoryStream.
                        using (StreamWriter streamWriter = new StreamWriter(cryptoStream))
                        {
                            streamWriter.Write(text);
                        }

                        // ToArray is read only after the writer's using block has ended, so the
                        // last block is included. MemoryStream still allows ToArray after it has
                        // been closed.
                        array = memoryStream.ToArray();
                    }
                }
            }

            return Convert.ToBase64String(array);
        }

        /// <summary>
        /// Metodo para desencriptar un STRING
        /// </summary>
        public static string DecryptString(string encrypText, string key)
        {
            byte[] IV = new byte[16];
            // Throws FormatException when encrypText is not valid Base64, before any AES setup
            // happens.
            byte[] buffer = Convert.FromBase64String(encrypText);

            using (Aes aes = Aes.Create())
            {
                // Needs the key given to EncryptString. A different key of valid length usually
                // fails the padding check and throws CryptographicException while reading.
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.IV = IV;

                ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                using (MemoryStream memoryStream = new MemoryStream(buffer))
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader streamReader = new StreamReader(cryptoStream))
                        {
                            // Reading through the CryptoStream decrypts, removes padding and
                            // decodes the text as UTF-8, which matches the StreamWriter's default
                            // encoding.
                            return streamReader.ReadToEnd();
                        }
                    }
                }
            }
        }

        private static string ConvertToBase64Url(byte[] data)
        {
            // URL-encodes the raw bytes and turns each resulting byte into a char. The UTF-8 form
            // of those chars is then Base64-encoded, so the result is ordinary Base64 of the
            // URL-encoded data.
            char[] charArray = WebUtility.UrlEncodeToBytes(data, 0, data.Length)
                .Select(b => (char)b)
                .ToArray();
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(charArray));
        }

        /// <summary>
        /// Metodo para encriptar un Strin a tipo SHA1
        /// </summary>
        public static string GetSHA1(string str)
        {
            try
            {
                SHA1 sha1 = SHA1.Create();
                // ASCIIEncoding turns every character outside ASCII into '?', so only ASCII input
                // is hashed exactly as written.
                ASCIIEncoding encoding = new ASCIIEncoding();
                byte[] stream = null;
                StringBuilder sb = new StringBuilder();
                stream = sha1.ComputeHash(encoding.GetBytes(str));
                // Each of the 20 digest bytes becomes two lowercase hex digits, giving a
                // 40-character string; for example, byte 0x0A appends "0a".
                for (int i = 0; i < stream.Length; i++) sb.AppendFormat("{0:x2}", stream[i]);
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Any failure, such as a null str reaching GetBytes, is rethrown as a plain
                // Exception with a prefixed message.
                throw new Exception("Metodo Ecrypt - " + ex.Message);
            }
        }

        /// <summary>
        /// Metodo para encriptar un password
        /// </summary>
        public static string EncryptHashPassword(string password)
        {
            // A new random BCrypt salt on every call means the same password hashes differently
            // each time. The returned string embeds the salt and cost, so checks must use BCrypt
            // verification against it rather than compare hashes.
            string salt = BCrypt.Net.BCrypt.GenerateSalt();
            return BCrypt.Net.BCrypt.HashPassword(password, salt);
        }
    }
}
