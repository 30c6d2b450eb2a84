namespace Microsoft.HybridIdentity.AdminAgentLibrary.PasswordVault
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using Windows.Security.Credentials;

    /// <summary>
    /// Helper class on top of <see cref="Windows.Security.Credentials.PasswordVault"/> to save and retrieve passwords
    /// </summary>
    public class PasswordVaultAdapter
    {
        /// <summary>
        /// Every credential is stored under this single resource, so keys need to be unique only
        /// here, and Empty and ReadAll act on every entry written through this adapter.
        /// </summary>
        private const string DefaultResource = "DefaultResource";

        /// <summary>
        /// QueryPasswordVault treats any exception whose message contains this text, ignoring case,
        /// as "no such credential".
        /// </summary>
        private const string ExceptionMessageCredentialNotFound = "Element not found";

        public const string ExceptionMessageCredentialsTooLarge = "The file size exceeds the limit allowed and cannot be saved.";

        private readonly Windows.Security.Credentials.PasswordVault passwordVault;
        private readonly string resource;

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordVaultAdapter"/> class
        /// </summary>
        public PasswordVaultAdapter()
        {
            this.passwordVault = new Windows.Security.Credentials.PasswordVault();
            this.resource = DefaultResource;
        }

        /// <summary>
        /// Disposes the resource
        /// </summary>
        public void Dispose() 
        {
            // Nothing is released here, so calling this more than once is harmless.
            return;
        }

        /// <summary>
        /// Empties whole password vault
        /// </summary>
        public void Empty()
        {
            // An empty vault comes back as the not-found case, which becomes null, so emptying an
            // empty vault does nothing.
            var credentials = QueryPasswordVault(() => this.passwordVault.FindAllByResource(this.resource));
            if (credentials == null)
            {
                return;
            }

            foreach (var credential in credentials)
            {
                this.passwordVault.Remove(credential);
            }
        }

        /// <summary>
        /// Handles exceptions thrown when querying password vault. The function continues only if the given action is successful or if the exception thrown is due to
        /// "Element not found" that marks that the credentials are not in the store
        /// </summary>
        /// <typeparam name="T">Response type.</typeparam>
        /// <param name="action">The action to be executed on password vault.</param>
        /// <returns>
        /// the result of action.
        /// </returns>
        private static T QueryPasswordVault<T>(Func<T> action)
        {
            T result;

            try
            {
                result = action();
            }
            catch (Exception exception)
            {
                // If we get not found exception, we just return null rather than thrown the same exception in scenarios where we don't care if credentials are present or not
                if (exception.Message.IndexOf(PasswordVaultAdapter.ExceptionMessageCredentialNotFound, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    // Any other failure reaches the caller unchanged.
                    throw;
                }

                // Callers use reference types and test for null. A value type would get its
                // default, which a caller cannot tell apart from a real result.
                result = default(T);
            }

            return result;
        }

        /// <summary>
        /// Reads the credential stored for the given key
        /// </summary>
        /// <param name="key">The key to read password of</param>
        /// <returns>Returns the credential</returns>
        public PasswordCredential Read(string key)
        {
            var result = QueryPasswordVault(() => this.passwordVault.Retrieve(this.resource, key));

            if (result == null)
            {
                return null;
            }

            // Fills in Password on the credential before it is handed out.
            result.RetrievePassword();

            return result;
        }

        /// <summary>
        /// Reads all stored passwords
        /// </summary>
        /// <returns>Returns list of passwords stored in password vault</returns>
        public string[] ReadAll()
        {
            var credentials =
                QueryPasswordVault(() => this.passwordVault.FindAllByResource(this.resource));

            if (credentials == null)
            {
                Trace.TraceError("Password vault is empty");
                // An empty vault yields an empty array rather than null.
                return new string[0];
            }

            return credentials.Select(
                    passwordCredential =>
                        {
                            // Without this call, Password is not populated on credentials returned
                            // by FindAllByResource.
                            passwordCredential.RetrievePassword(); // Need to retrieve password
                            return passwordCredential.Password;
                        })
                .ToArray();
        }

        /// <summary>
        /// Removes a given key
        /// </summary>
        public void Remove(string credentialIdentifier)
        {
            var credential =
                QueryPasswordVault(() => this.passwordVault.Retrieve(this.resource, credentialIdentifier));

            // Removing a key that is not stored is a no-op rather than an error.
            if (credential != null)
            {
                this.passwordVault.Remove(credential);
            }
        }

        /// <summary>
        /// Saves a given credential
        /// </summary>
        /// <param name="key">Credential key</param>
        /// <param name="password">Password to store</param>
        public void Write(string key, string password)
        {
            var credential = new PasswordCredential(this.resource, key, password);
            // Exceptions from Add are not filtered and reach the caller.
            this.passwordVault.Add(credential);
        }
    }
}
