/*
 * Calls the Kerberos, registration, directory, encryption, vault, PowerShell and Azure helper
 * libraries one purpose at a time, in a fixed order, and prints each result to the console. The
 * on-premises provider's calls come first, because two later values depend on them. The account
 * returned by UpdateComputerAccount and the token from the credential sign-in are passed to the
 * three registration calls that follow. The vault calls write, read, remove, empty and write
 * again, so each printed line depends on the state the one before left behind. Any exception other
 * than the one caught around the second create ends the program.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation.Runspaces;
using System.Security;
using System.Text;
using Microsoft.HybridIdentity.AdminAgentLibrary.PasswordVault;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Microsoft.HybridIdentity.AdminAgentLibrary.Utility;
using Microsoft.KerberosAuth.KerberosAuthInterface;
using Microsoft.KerberosAuth.KerberosAuthInterface.CloudOperations;
using Microsoft.KerberosAuth.KerberosAuthInterface.Models;
using Microsoft.KerberosAuth.KerberosAuthInterface.Utilities;
using Microsoft.Online.KeyAndPolicyService.Contracts;

namespace Security.Example
{
    /// <summary>
    /// One call for each purpose of the libraries, printing what comes back. The registration
    /// stand-in must be running (see README.md).
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The same account is used for the on-premises context, the credential check and the last
        /// vault write, so all three see one user.
        /// </summary>
        private const string Administrator = "CORP\\Administrator";
        private const string AdministratorPassword = "Directory-Admin-1";

        private static void Main()
        {
            var context = new OnPremAuthenticationContext(Administrator, Secure(AdministratorPassword));
            // The registry is asked for the interface, but the result is cast to the concrete
            // provider. If the registry hands back any other implementation, the cast throws
            // InvalidCastException before any call is made.
            var onPrem = (OnPremKerberosAuthProvider)ProviderRegistry.Instance.CreateInstance<IOnPremKerberosAuthProvider>();
            Console.WriteLine("Default well-known container: " + onPrem.GetDefaultWellKnownContainer(context));
            Console.WriteLine("SSO computer accounts: " + string.Join("; ", onPrem.GetDesktopSsoComputerAccountDns(context)));
            // The account is deleted first so that the create after it starts with no account; the
            // block below counts on a second create failing.
            Console.WriteLine("Deleted: " + onPrem.DeleteComputerAccount(context).ComputerName);
            var created = onPrem.CreateComputerAccount(context, null);
            Console.WriteLine("Created: " + created.ComputerName + " in " + created.DomainFqdn);
            // Only InvalidOperationException is caught here; any other failure of the repeated
            // create ends the program.
            try
            {
                onPrem.CreateComputerAccount(context, null);
            }
            catch (InvalidOperationException exception)
            {
                Console.WriteLine("Second create refused: " + exception.Message);
            }

            // The account returned here, with its new secret, is the one sent to the registration
            // service in the DesktopSsoRequest below, so this call must come before the enable
            // call.
            var updated = onPrem.UpdateComputerAccount(context);
            Console.WriteLine("Updated: " + updated.ComputerName + ", new secret of " + updated.Secret.Length + " characters");
            Console.WriteLine("Disabled: " + onPrem.DisableDesktopSso(context).ComputerName);

            // The interactive token only has its tenant printed. The token from the credential
            // overload supplies the AccessToken and TenantId for all three registration calls.
            var signIn = ProviderRegistry.Instance.CreateInstance<IAADAuthenticationProvider>();
            Console.WriteLine("Interactive sign-in to tenant " + signIn.GetAuthenticationToken(PromptBehavior.Auto).TenantId);
            var token = signIn.GetAuthenticationToken(new Credential("admin@example.com", Secure("cloud-password")));
            Console.WriteLine("Token for tenant " + token.TenantId + ": " + token.AccessToken);
            var registration = ProviderRegistry.Instance.CreateInstance<IRegistrationServiceProvider>();
            Console.WriteLine("Enabled: " + registration.EnableDesktopSso(new DesktopSsoRequest(true, updated, token.AccessToken), token.TenantId).IsSuccessful);
            Console.WriteLine("Flag set: " + registration.EnableDesktopSsoFlag(new DesktopSsoEnablementRequest(token.AccessToken, true), token.TenantId).IsSuccessful);
            // string.Join on the next line throws ArgumentNullException if the status comes back
            // with a null Domains.
            var status = registration.GetDesktopSsoStatus(new TokenAuthenticationRequest(token.AccessToken), token.TenantId);
            Console.WriteLine("Status: enabled " + status.Enable + ", exists " + status.Exists + ", domains " + string.Join(", ", status.Domains));

            // Checks the same account the on-premises context was built with.
            Console.WriteLine("Administrator's credentials valid: " + ActiveDirectoryUtilities.ValidateCredentials(Administrator, Secure(AdministratorPassword)));
            Console.WriteLine("Random string: " + EncryptionManager.GenerateRandomString(RandomInclude.AlphaNumeric, 16));
            // BitConverter.GetBytes turns the number from GenerateSalt into its bytes in the
            // machine's byte order; those bytes are the salt.
            var salt = BitConverter.GetBytes(EncryptionManager.GenerateSalt());
            Console.WriteLine("Encrypted: " + EncryptionManager.CreateSecureData(Encoding.UTF8.GetBytes("some data"), Secure("data-password"), salt));

            var vault = new PasswordVaultAdapter();
            vault.Write("CORP\\example", "example-password");
            // Read gives null for a name that is not stored, which the check after Remove relies
            // on. Reading UserName here assumes the write just above succeeded.
            var read = vault.Read("CORP\\example");
            Console.WriteLine("Vault read: " + read.UserName + " / " + read.Password);
            Console.WriteLine("Vault read all: " + string.Join(", ", vault.ReadAll()));
            vault.Remove("CORP\\example");
            Console.WriteLine("After remove: " + (vault.Read("CORP\\example") == null ? "not found" : "still there"));
            // Empty runs after Remove, so the count printed next shows only what Empty left. The
            // write after it leaves the vault holding the administrator's entry when the program
            // ends.
            vault.Empty();
            Console.WriteLine("After empty: " + vault.ReadAll().Length + " passwords");
            vault.Write(Administrator, AdministratorPassword);
            Console.WriteLine("Written to the vault: " + vault.Read(Administrator).UserName);

            // The command's results come back through the first out parameter, and the second out
            // value is discarded. Single throws unless exactly one result came back.
            PowerShellUtility.InvokeCommand(new List<Command> { new Command("Get-Date") }, out var dates, out _);
            Console.WriteLine("PowerShell Get-Date: " + dates.Single());
            // The dictionary entry binds the script's $Name parameter, so the script's single
            // output is the greeting built from it.
            PowerShellUtility.InvokeScript("param($Name) \"Hello, $Name\"", new Dictionary<string, string> { { "Name", "example" } }, out var greetings, out _);
            Console.WriteLine("PowerShell script: " + greetings.Single());

            var bus = ServiceBusConnectionString.Parse("Endpoint=sb://contoso-bus.servicebus.windows.net/;SharedAccessKeyName=RootKey;SharedAccessKey=a2V5PQ==");
            Console.WriteLine("Service Bus namespace " + bus.ServiceBusNamespace + ", key name " + bus.SharedAccessKeyName + ", key " + bus.SharedAccessKey);
            Console.WriteLine("West Europe supported: " + AzureRegions.SupportedRegions.Contains("west europe"));
        }

        /// <summary>
        /// Copies the text into a new SecureString one character at a time. The SecureString is not
        /// made read-only, and an empty text gives an empty SecureString.
        /// </summary>
        private static SecureString Secure(string text)
        {
            var secure = new SecureString();
            foreach (var c in text)
            {
                secure.AppendChar(c);
            }

            return secure;
        }
    }
}
