using System;
using System.IO;
using System.Linq;
using System.Security;
using Newtonsoft.Json.Linq;
using Security.Stubs.RegistrationService;
using Xunit;

// The stand-ins are found through process-wide environment variables and one port.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    /// <summary>
    /// Temporary copies of the stand-ins' data and the registration stand-in the tests share.
    /// </summary>
    internal static class StandIns
    {
        public const string Administrator = "CORP\\Administrator";
        public const string AdministratorPassword = "Directory-Admin-1";
        public const string SsoAccountDn = "CN=AZUREADSSOACC,CN=Computers,DC=corp,DC=example,DC=com";

        private static readonly Lazy<RegistrationServer> Registration = new Lazy<RegistrationServer>(() => new RegistrationServer("http://127.0.0.1:8089/"));

        public static void StartRegistrationService()
        {
            _ = Registration.Value;
        }

        /// <summary>
        /// Points the directory stand-in at a fresh copy of the shipped data file.
        /// </summary>
        public static string UseFreshDirectory()
        {
            var path = Path.Combine(Path.GetTempPath(), "directory-" + Guid.NewGuid().ToString("N") + ".json");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "directory.json"), path);
            Environment.SetEnvironmentVariable("STANDIN_DIRECTORY_FILE", path);
            return path;
        }

        public static JObject Entry(string directoryFile, string dn)
        {
            return (JObject)JObject.Parse(File.ReadAllText(directoryFile))["Entries"]
                .First(e => string.Equals((string)e["DistinguishedName"], dn, StringComparison.OrdinalIgnoreCase));
        }

        public static SecureString Secure(string text)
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
