/*
 * xUnit tests round-trip text and binary files through FileCrypto and check both failure paths: a
 * wrong password and a truncated .enc file must each throw CryptographicException without creating
 * or altering the plain file. xUnit builds a new instance per test, so the field initializer gives
 * each test its own temp directory.
 */
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace FileEncryption.Tests
{
    public class FileCryptoTests
    {
        private readonly string dir = Directory.CreateTempSubdirectory().FullName;

        [Fact]
        public void EncryptThenDecryptGivesBackTheSameBytes()
        {
            byte[] text = Encoding.UTF8.GetBytes("A letter that nobody else should read.\n");
            // Casting i*7 to byte wraps past 255. The 1000 bytes make 62 blocks plus 8, so the
            // last block needs padding.
            byte[] binary = Enumerable.Range(0, 1000).Select(i => (byte)(i * 7)).ToArray();
            foreach (var (name, plain) in new[] { ("letter.txt", text), ("data.bin", binary) })
            {
                string file = Path.Combine(dir, name);
                File.WriteAllBytes(file, plain);

                string encrypted = FileCrypto.Encrypt(file, "pass word");
                Assert.Equal(file + ".enc", encrypted);
                Assert.Equal(plain, File.ReadAllBytes(file));
                Assert.NotEqual(plain, File.ReadAllBytes(encrypted));

                // Deleting the plain file shows that Decrypt recreates it at the path with .enc
                // removed.
                File.Delete(file);
                Assert.Equal(file, FileCrypto.Decrypt(encrypted, "pass word"));
                Assert.Equal(plain, File.ReadAllBytes(file));
            }
        }

        [Fact]
        public void WrongPasswordThrowsAndWritesNothing()
        {
            string file = Path.Combine(dir, "letter.txt");
            File.WriteAllText(file, "A letter that nobody else should read.");
            string encrypted = FileCrypto.Encrypt(file, "right");
            File.Delete(file);

            Assert.Throws<CryptographicException>(() => FileCrypto.Decrypt(encrypted, "wrong"));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void DamagedFileThrowsAndKeepsTheOriginal()
        {
            string file = Path.Combine(dir, "letter.txt");
            File.WriteAllText(file, "A letter that nobody else should read.");
            string encrypted = FileCrypto.Encrypt(file, "right");
            byte[] bytes = File.ReadAllBytes(encrypted);
            // The 38-byte text pads to 48 cipher bytes after the 64-byte header. Dropping one byte
            // leaves 47, which cannot be decrypted.
            File.WriteAllBytes(encrypted, bytes.Take(bytes.Length - 1).ToArray());

            Assert.ThrowsAny<CryptographicException>(() => FileCrypto.Decrypt(encrypted, "right"));
            Assert.Equal("A letter that nobody else should read.", File.ReadAllText(file));
        }
    }
}
