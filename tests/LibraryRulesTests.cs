/*
 * Calls library helpers directly rather than going through the agent. It covers the process-wide
 * provider registry, random text and SecureString generation, the layout of encrypted data,
 * parsing of account names, SPNs and distinguished names, PowerShell script invocation, and
 * SecureString conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using Microsoft.HybridIdentity.AdminAgentLibrary.Utility;
using Microsoft.KerberosAuth.KerberosAuthInterface;
using Microsoft.KerberosAuth.KerberosAuthInterface.Utilities;
using Xunit;

namespace Security.Tests
{
    public class LibraryRulesTests
    {
        public interface ISampleProvider
        {
        }

        [Fact]
        public void RegistryRefusesUnknownAndDuplicateTypesAndCachesInstances()
        {
            var registry = ProviderRegistry.Instance;
            // Asking for an interface that was never registered throws rather than returning null.
            Assert.Throws<InvalidOperationException>(() => registry.CreateInstance<IComparable>());

            // Passing true replaces any existing entry, whereas the call after it, without the
            // flag, throws because an entry exists.
            registry.RegisterProvider<ISampleProvider, FirstSample>(true);
            Assert.Throws<InvalidOperationException>(() => registry.RegisterProvider<ISampleProvider, SecondSample>());
            var first = registry.CreateInstance<ISampleProvider>();
            Assert.IsType<FirstSample>(first);
            // Repeated CreateInstance calls return the same cached object.
            Assert.Same(first, registry.CreateInstance<ISampleProvider>());

            // Overriding also drops the cached instance, so the next call yields the new type.
            registry.RegisterProvider<ISampleProvider, SecondSample>(true);
            Assert.IsType<SecondSample>(registry.CreateInstance<ISampleProvider>());
        }

        [Fact]
        public void RandomTextKeepsToTheAskedLengthAndSet()
        {
            var alphaNumeric = EncryptionManager.GenerateRandomString(RandomInclude.AlphaNumeric, 500);
            Assert.Equal(500, alphaNumeric.Length);
            Assert.All(alphaNumeric, c => Assert.True(char.IsAsciiLetterOrDigit(c)));

            // Four thousand characters make it all but certain that a space appears. None of the
            // characters that file paths forbid may appear.
            var pathSafe = EncryptionManager.GenerateRandomString(RandomInclude.Symbols | RandomInclude.PathSafeSymbols, 4000);
            Assert.DoesNotContain(pathSafe, c => "\"*/:<>?\\|".Contains(c));
            Assert.Contains(pathSafe, c => c == ' ');

            // The result is read-only and holds exactly 32 digits.
            var secure = EncryptionManager.GenerateRandomSecureString(RandomInclude.Number, 32);
            Assert.True(secure.IsReadOnly());
            Assert.Matches("^[0-9]{32}$", secure.ToUnsecureString());
        }

        [Fact]
        public void SecureDataDecryptsWithTheIvInFrontAndZeroingClears()
        {
            var salt = BitConverter.GetBytes(EncryptionManager.GenerateSalt());
            var data = Encoding.UTF8.GetBytes("twenty bytes of data");
            // The output is Base64 of a 16-byte IV followed by AES-CBC ciphertext. The key comes
            // from PBKDF2 with SHA1, 1000 iterations and 32 bytes. For example, the 20 data bytes
            // pad to 32 under PKCS7, giving 48 bytes before Base64.
            var encrypted = Convert.FromBase64String(EncryptionManager.CreateSecureData(data, StandIns.Secure("password"), salt));
            using (var aes = Aes.Create())
            {
                aes.Key = Rfc2898DeriveBytes.Pbkdf2("password", salt, 1000, HashAlgorithmName.SHA1, 32);
                Assert.Equal(data, aes.DecryptCbc(encrypted[16..], encrypted[..16]));
            }

            // Null data is rejected with ArgumentNullException, even with a valid password and
            // salt.
            Assert.Throws<ArgumentNullException>(() => EncryptionManager.CreateSecureData(null, StandIns.Secure("password"), new byte[8]));

            var arrays = new[] { new byte[] { 1, 2 }, new byte[] { 3 } };
            // The arrays are cleared in place, each inner array separately.
            EncryptionManager.ZeroByteArray(arrays);
            Assert.All(arrays.SelectMany(a => a), b => Assert.Equal(0, b));
        }

        [Fact]
        public void NamesSpnsAndDistinguishedNamesAreParsed()
        {
            // A SAM name needs exactly one backslash with a non-empty part before it.
            Assert.True(ActiveDirectoryUtilities.IsSamAccount("CORP\\bob"));
            Assert.False(ActiveDirectoryUtilities.IsSamAccount("\\bob"));
            Assert.False(ActiveDirectoryUtilities.IsSamAccount("a\\b\\c"));
            Assert.True(ActiveDirectoryUtilities.IsValidSpn("HTTP/host"));
            // An SPN with a second slash, carrying both a port and a service name, is rejected.
            Assert.False(ActiveDirectoryUtilities.IsValidSpn("HTTP/host:80/x"));
            // Only the DC components are kept, joined with dots. A name with no DC component gives
            // an empty string.
            Assert.Equal("corp.example.com", ActiveDirectoryUtilities.GetDomainNameFromDistinguishedName("CN=x,OU=y,DC=corp,DC=example,DC=com"));
            Assert.Equal(string.Empty, ActiveDirectoryUtilities.GetDomainNameFromDistinguishedName("CN=x"));
            // Quotes are stripped in pairs from both ends, repeatedly. A lone trailing quote is
            // left as it is.
            Assert.Equal("a", ActiveDirectoryUtilities.RemoveQuotes("\"\"a\"\""));
            Assert.Equal("a\"", ActiveDirectoryUtilities.RemoveQuotes("a\""));

            ActiveDirectoryUtilities.CrackSamAccountName("CORP\\bob", out var samAccountName, out var domainName);
            Assert.Equal(("bob", "CORP"), (samAccountName, domainName));
            // A UPN-style name throws FormatException, and an empty string throws
            // ArgumentNullException instead.
            Assert.Throws<FormatException>(() => ActiveDirectoryUtilities.CrackSamAccountName("bob@corp", out _, out _));
            Assert.Throws<ArgumentNullException>(() => ActiveDirectoryUtilities.CrackSamAccountName(string.Empty, out _, out _));
        }

        [Fact]
        public void ScriptGetsItsParameterAndReturnsItsErrors()
        {
            // Dictionary entries bind to the script's param block by name. On success the errors
            // come back as null, not as an empty collection.
            PowerShellUtility.InvokeScript("param($Name) \"Hello, $Name\"", new Dictionary<string, string> { { "Name", "test" } }, out var output, out var errors);
            Assert.Equal("Hello, test", output.Single().ToString());
            Assert.Null(errors);

            // A null parameter dictionary is accepted. Write-Error surfaces as an error record
            // whose exception message is the written text.
            PowerShellUtility.InvokeScript("Write-Error 'it failed'", null, out _, out errors);
            Assert.Equal("it failed", errors.Single().Exception.Message);
        }

        [Fact]
        public void SecureStringComesBackAsText()
        {
            // Because it is an extension method it can be called on a null reference, and it
            // returns null.
            Assert.Null(((SecureString)null).ToUnsecureString());
            Assert.Equal(string.Empty, new SecureString().ToUnsecureString());
            Assert.Equal("p@ss w0rd", StandIns.Secure("p@ss w0rd").ToUnsecureString());
        }

        private class FirstSample : ISampleProvider
        {
        }

        private class SecondSample : ISampleProvider
        {
        }
    }
}
