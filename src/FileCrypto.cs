/*
 * Encrypts a file into a sibling .enc file and decrypts it back, deriving both the AES key and a
 * password check value from one PBKDF2 stream of 100000 iterations. Encrypt writes the header
 * before streaming the cipher text. Decrypt reads the header in the same order and rejects a
 * mismatched check value before writing anything, then decrypts into a temp file and copies that
 * over the output.
 */
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace FileEncryption
{
    // AES-256 (CBC) with a key from the password (PBKDF2, SHA-256).
    // A .enc file holds: salt (16 bytes), IV (16), check value (32), then the cipher text.
    public static class FileCrypto
    {
        public static string Encrypt(string file, string password)
        {
            string output = file + ".enc";
            byte[] salt = new byte[16];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }
            // The first 32 derived bytes become the key and the next 32 the check value; Decrypt
            // requests them in the same order, so swapping them would make every existing file
            // fail.
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(password, salt, 100000, HashAlgorithmName.SHA256))
            using (Aes aes = Aes.Create())
            using (FileStream input = File.OpenRead(file))
            using (FileStream stream = File.Create(output))
            {
                aes.Mode = CipherMode.CBC;
                aes.Key = kdf.GetBytes(32);
                stream.Write(salt, 0, 16);
                stream.Write(aes.IV, 0, 16);
                stream.Write(kdf.GetBytes(32), 0, 32);
                // Disposing the CryptoStream writes the final padded block and closes the output
                // file.
                using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    input.CopyTo(crypto);
                }
            }
            return output;
        }

        public static string Decrypt(string file, string password)
        {
            // Drops only the last extension, so letter.txt.enc gives letter.txt.
            string output = Path.ChangeExtension(file, null);
            using (FileStream stream = File.OpenRead(file))
            using (Aes aes = Aes.Create())
            {
                BinaryReader reader = new BinaryReader(stream);
                byte[] salt = reader.ReadBytes(16), iv = reader.ReadBytes(16), check = reader.ReadBytes(32);
                using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(password, salt, 100000, HashAlgorithmName.SHA256))
                {
                    aes.Key = kdf.GetBytes(32);
                    if (!kdf.GetBytes(32).SequenceEqual(check))
                    {
                        throw new CryptographicException("Wrong password.");
                    }
                }
                aes.Mode = CipherMode.CBC;
                aes.IV = iv;
                // Decrypt into a temp file first, so a damaged file never overwrites the output.
                string temp = Path.GetTempFileName();
                try
                {
                    using (CryptoStream crypto = new CryptoStream(stream, aes.CreateDecryptor(), CryptoStreamMode.Read))
                    using (FileStream target = File.Create(temp))
                    {
                        crypto.CopyTo(target);
                    }
                    // Reached only after all cipher text decrypted; a bad last block throws from
                    // CopyTo before this.
                    File.Copy(temp, output, true);
                }
                finally
                {
                    File.Delete(temp);
                }
            }
            return output;
        }
    }
}
