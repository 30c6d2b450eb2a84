/*
 * Exercises PasswordVaultAdapter: writing, reading, listing, removing and emptying entries. Each
 * test instance points STANDIN_VAULT_FILE at a new temp path before creating the adapter, so
 * entries never carry over between tests.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.HybridIdentity.AdminAgentLibrary.PasswordVault;
using Xunit;

namespace Security.Tests
{
    public class VaultTests
    {
        private readonly PasswordVaultAdapter vault;

        public VaultTests()
        {
            Environment.SetEnvironmentVariable("STANDIN_VAULT_FILE", Path.Combine(Path.GetTempPath(), "vault-" + Guid.NewGuid().ToString("N") + ".json"));
            this.vault = new PasswordVaultAdapter();
        }

        [Fact]
        public void WriteReadRemoveAndEmpty()
        {
            this.vault.Write("CORP\\first", "one");
            this.vault.Write("CORP\\second", "two");

            var first = this.vault.Read("CORP\\first");
            Assert.Equal("CORP\\first", first.UserName);
            Assert.Equal("one", first.Password);
            // ReadAll returns only passwords, not user names. The order is not relied on, so the
            // results are sorted before comparing.
            Assert.Equal(new[] { "one", "two" }, this.vault.ReadAll().OrderBy(p => p));

            this.vault.Remove("CORP\\first");
            // Reading a removed name returns null rather than throwing.
            Assert.Null(this.vault.Read("CORP\\first"));

            this.vault.Empty();
            Assert.Empty(this.vault.ReadAll());
        }

        [Fact]
        public void RemovingAMissingKeyDoesNotThrow()
        {
            this.vault.Write("CORP\\kept", "kept");

            // Removing a name that was never written changes nothing and keeps the existing entry.
            this.vault.Remove("CORP\\nobody");

            Assert.Equal(new[] { "kept" }, this.vault.ReadAll());
        }
    }
}
