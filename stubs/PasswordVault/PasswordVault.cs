// Stand-in for the Windows credential vault (Windows.Security.Credentials), a Windows runtime API
// that this machine does not have. Like the real one, it belongs to the OS user and lasts across
// processes: a JSON file under the user's local application data folder
// (standin-password-vault.json), or the file the environment variable STANDIN_VAULT_FILE names.
namespace Windows.Security.Credentials
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using Newtonsoft.Json;

    public class PasswordCredential
    {
        public PasswordCredential(string resource, string userName, string password)
        {
            this.Resource = resource;
            this.UserName = userName;
            this.Password = password;
        }

        public string Resource { get; }

        public string UserName { get; }

        public string Password { get; private set; }

        /// <summary>
        /// Reads the password from the vault.
        /// </summary>
        public void RetrievePassword()
        {
            this.Password = PasswordVault.Find(PasswordVault.Load(), this.Resource, this.UserName).Password;
        }
    }

    public class PasswordVault
    {
        private static string FilePath =>
            Environment.GetEnvironmentVariable("STANDIN_VAULT_FILE") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "standin-password-vault.json");

        /// <summary>
        /// Stores the credential, in place of one with the same resource and user name.
        /// </summary>
        public void Add(PasswordCredential credential)
        {
            var credentials = Load();
            credentials.RemoveAll(c => IsSame(c, credential.Resource, credential.UserName));
            credentials.Add(new PasswordCredential(credential.Resource, credential.UserName, credential.Password));
            Save(credentials);
        }

        public void Remove(PasswordCredential credential)
        {
            var credentials = Load();
            credentials.Remove(Find(credentials, credential.Resource, credential.UserName));
            Save(credentials);
        }

        public PasswordCredential Retrieve(string resource, string userName)
        {
            return Find(Load(), resource, userName);
        }

        /// <summary>
        /// The resource's credentials, whose passwords show only after RetrievePassword.
        /// </summary>
        public IReadOnlyList<PasswordCredential> FindAllByResource(string resource)
        {
            var found = Load()
                .Where(c => string.Equals(c.Resource, resource, StringComparison.OrdinalIgnoreCase))
                .Select(c => new PasswordCredential(c.Resource, c.UserName, string.Empty))
                .ToList();
            return found.Count > 0 ? found : throw NotFound();
        }

        internal static List<PasswordCredential> Load()
        {
            return File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<List<PasswordCredential>>(File.ReadAllText(FilePath))
                : new List<PasswordCredential>();
        }

        internal static PasswordCredential Find(List<PasswordCredential> credentials, string resource, string userName)
        {
            return credentials.FirstOrDefault(c => IsSame(c, resource, userName)) ?? throw NotFound();
        }

        private static bool IsSame(PasswordCredential credential, string resource, string userName)
        {
            return string.Equals(credential.Resource, resource, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(credential.UserName, userName, StringComparison.OrdinalIgnoreCase);
        }

        private static void Save(List<PasswordCredential> credentials)
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(credentials, Formatting.Indented));
        }

        private static Exception NotFound()
        {
            return new COMException("Element not found.", unchecked((int)0x80070490));
        }
    }
}
