/*
 * Checks that the string Encrypt and Decrypt extensions round-trip a long, accented text: the
 * encrypted form differs from the input, and decrypting it gives the input back exactly.
 */
using System.Linq;
using LMS.App.Infrastructure.Helper.Encryption;
using Xunit;

namespace LMS.App.Tests.Infrastructure
{
    public class EncryptionTests
    {
        [Fact]
        public void LongValueComesBackWhole()
        {
            var value = string.Concat(Enumerable.Repeat("usuário@example.com ", 20));

            var encrypted = value.Encrypt();

            Assert.NotEqual(value, encrypted);
            Assert.Equal(value, encrypted.Decrypt());
        }
    }
}
