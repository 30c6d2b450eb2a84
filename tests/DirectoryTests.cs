using System;
using System.IO;
using System.Linq;
using Microsoft.KerberosAuth.KerberosAuthInterface;
using Microsoft.KerberosAuth.KerberosAuthInterface.Models;
using Microsoft.KerberosAuth.KerberosAuthInterface.OnPremiseOperations;
using Microsoft.KerberosAuth.KerberosAuthInterface.Utilities;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Security.Tests
{
    public class DirectoryTests
    {
        private readonly string directoryFile = StandIns.UseFreshDirectory();
        private readonly IOnPremKerberosAuthProvider provider = ProviderRegistry.Instance.CreateInstance<IOnPremKerberosAuthProvider>();
        private readonly OnPremAuthenticationContext context = new OnPremAuthenticationContext(StandIns.Administrator, StandIns.Secure(StandIns.AdministratorPassword));

        [Fact]
        public void UpdateRotatesPasswordAndResetsSpnsAndFlags()
        {
            // The SSO account gets a foreign SPN and userAccountControl 4098, which is the
            // workstation trust bit 4096 plus the disabled bit 2, so the update must overwrite
            // both.
            var before = JObject.Parse(File.ReadAllText(this.directoryFile));
            var account = (JObject)before["Entries"].First(e => (string)e["DistinguishedName"] == StandIns.SsoAccountDn);
            account["Attributes"]["servicePrincipalName"] = new JArray("HOST/elsewhere.example.com");
            account["Attributes"]["userAccountControl"] = new JArray(4098);
            File.WriteAllText(this.directoryFile, before.ToString());

            var info = this.provider.UpdateComputerAccount(this.context);

            var after = StandIns.Entry(this.directoryFile, StandIns.SsoAccountDn);
            Assert.Equal("AZUREADSSOACC", info.ComputerName);
            Assert.Equal("corp.example.com", info.DomainFqdn);
            // The update must rotate the secret to 256 characters and store the same text as the
            // account's password. Afterwards the SPNs are exactly the default list,
            // userAccountControl is 69632 (4096 plus 65536, password never expires) and
            // LockOutTime is 0.
            Assert.Equal(256, info.Secret.Length);
            Assert.Equal(info.Secret, (string)after["Password"]);
            Assert.Equal(this.provider.DefaultComputerAccountSpnList, after["Attributes"]["servicePrincipalName"].Values<string>());
            Assert.Equal(69632, (int)after["Attributes"]["userAccountControl"][0]);
            Assert.Equal(0, (int)after["Attributes"]["LockOutTime"][0]);
        }

        [Fact]
        public void CreateChecksConflictsAndContainer()
        {
            // Create refuses while the account exists. After a delete, a container that does not
            // exist is refused, while a null container puts the account back at its default
            // distinguished name.
            var conflict = Assert.Throws<InvalidOperationException>(() => this.provider.CreateComputerAccount(this.context, null));
            Assert.Contains("existing computer account", conflict.Message);

            this.provider.DeleteComputerAccount(this.context);
            Assert.Empty(this.provider.GetDesktopSsoComputerAccountDns(this.context));
            Assert.Throws<InvalidOperationException>(() => this.provider.CreateComputerAccount(this.context, "OU=Missing,DC=corp,DC=example,DC=com"));

            var info = this.provider.CreateComputerAccount(this.context, null);

            Assert.Equal(new[] { StandIns.SsoAccountDn }, this.provider.GetDesktopSsoComputerAccountDns(this.context));
            Assert.Equal(info.Secret, (string)StandIns.Entry(this.directoryFile, StandIns.SsoAccountDn)["Password"]);
        }

        [Fact]
        public void DisableWritesOnlyTheDisabledFlag()
        {
            // Copying the old userAccountControl into the after snapshot and comparing deeply
            // proves that disable changed no other attribute, value or entry field.
            var before = StandIns.Entry(this.directoryFile, StandIns.SsoAccountDn);

            this.provider.DisableDesktopSso(this.context);

            var after = StandIns.Entry(this.directoryFile, StandIns.SsoAccountDn);
            Assert.Equal(4098, (int)after["Attributes"]["userAccountControl"][0]);
            after["Attributes"]["userAccountControl"] = before["Attributes"]["userAccountControl"];
            Assert.True(JToken.DeepEquals(before, after));
        }

        [Fact]
        public void DeleteWithoutAccountAnswersTheDomainOnly()
        {
            this.provider.DeleteComputerAccount(this.context);

            // Deleting when no account exists does not throw; the answer has an empty computer
            // name but still names the domain.
            var info = this.provider.DeleteComputerAccount(this.context);

            Assert.Equal(string.Empty, info.ComputerName);
            Assert.Equal("corp.example.com", info.DomainFqdn);
        }

        [Fact]
        public void DeleteThatFailsIsNotTakenForAMissingAccount()
        {
            // ProviderRegistry is a shared singleton, so the finally block puts the normal LDAP
            // client back for later tests. The refused delete must surface as
            // UnauthorizedAccessException and not be answered like a missing account.
            ProviderRegistry.Instance.RegisterProvider<ILdapClientProvider, DeleteRefusingDirectory>(true);
            try
            {
                Assert.Throws<UnauthorizedAccessException>(() => this.provider.DeleteComputerAccount(this.context));
            }
            finally
            {
                ProviderRegistry.Instance.RegisterProvider<ILdapClientProvider, LdapClientProvider>(true);
            }
        }

        [Fact]
        public void ValidateCredentialsChecksThePassword()
        {
            Assert.True(ActiveDirectoryUtilities.ValidateCredentials(StandIns.Administrator, StandIns.Secure(StandIns.AdministratorPassword)));
            Assert.False(ActiveDirectoryUtilities.ValidateCredentials(StandIns.Administrator, StandIns.Secure("wrong")));
        }

        /// <summary>
        /// The directory stand-in, but for a delete that the server refuses.
        /// </summary>
        private class DeleteRefusingDirectory : LdapClientProvider, ILdapClientProvider
        {
            /// <summary>
            /// The class lists ILdapClientProvider again, so interface calls map to this hiding
            /// method rather than to the base one, even though it is declared with new.
            /// </summary>
            public new void DeleteDirectoryEntry(string dn, OnPremAuthenticationContext onPremAuthenticationContext)
            {
                throw new UnauthorizedAccessException("Access is denied.");
            }
        }
    }
}
