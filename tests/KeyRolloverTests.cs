/*
 * Runs the admin key rollover command end to end and checks what it leaves in the directory data
 * file and the registration status. Each test instance gets its own copy of the directory file and
 * its own vault file, and the constructor stores the administrator's password in that vault and
 * starts the shared registration server. Agent.Answer takes command lines and returns one answer
 * line for each. The tests then read the directory entry back from the file to compare it with its
 * state before the command.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.HybridIdentity.AdminAgentLibrary.PasswordVault;
using Microsoft.KerberosAuth.KerberosAuthInterface;
using Microsoft.KerberosAuth.KerberosAuthInterface.Models;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Security.Tests
{
    public class KeyRolloverTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this initializer gives each test a fresh
        /// copy of directory.json and points STANDIN_DIRECTORY_FILE at it.
        /// </summary>
        private readonly string directoryFile = StandIns.UseFreshDirectory();

        public KeyRolloverTests()
        {
            // Every test gets a unique vault path, and it is set before the adapter below is
            // created.
            Environment.SetEnvironmentVariable("STANDIN_VAULT_FILE", Path.Combine(Path.GetTempPath(), "vault-" + Guid.NewGuid().ToString("N") + ".json"));
            // Only the administrator is written, so a rollover that names any other account finds
            // nothing in the vault.
            new PasswordVaultAdapter().Write(StandIns.Administrator, StandIns.AdministratorPassword);
            StandIns.StartRegistrationService();
        }

        [Fact]
        public void RolloverResetsTheAccountAndRegistersTheNewSecret()
        {
            var before = StandIns.Entry(this.directoryFile, StandIns.SsoAccountDn);

            // The null first argument passes no config file, while DisabledSettingAnswersDisabled
            // passes one in that position.
            var answers = Agent.Answer(null, "admin dssokeyrollover v1 " + StandIns.Administrator);

            Assert.Equal(new[] { "response: AZUREADSSOACC" }, answers);
            var after = StandIns.Entry(this.directoryFile, StandIns.SsoAccountDn);
            Assert.NotEqual((string)before["Password"], (string)after["Password"]);
            Assert.Equal(4, after["Attributes"]["servicePrincipalName"].Values<string>().Count());
            Assert.Equal(69632, (int)after["Attributes"]["userAccountControl"][0]);
            // The empty tenant string is used here, and the domain list is expected to include the
            // account's domain.
            var status = ProviderRegistry.Instance.CreateInstance<IRegistrationServiceProvider>().GetDesktopSsoStatus(new TokenAuthenticationRequest("token"), string.Empty);
            Assert.Contains("corp.example.com", status.Domains);
        }

        [Fact]
        public void AccountMissingFromTheVaultAnswersErrorAndTheAgentGoesOn()
        {
            // Two lines in one call: an account the vault lacks, and a line that is not a known
            // command. Getting two error answers shows the first failure does not stop the second
            // line.
            var answers = Agent.Answer(null, "admin dssokeyrollover v1 CORP\\Nobody", "nobody none v1 x");

            Assert.Equal(2, answers.Count);
            Assert.All(answers, a => Assert.StartsWith("error: ", a));
        }
    }
}
