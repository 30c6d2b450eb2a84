// Stand-in for the desktop sign-in of Microsoft.IdentityModel.Clients.ActiveDirectory, whose .NET 10
// build lacks these members and whose cloud sign-in service is out of reach here. There is no network
// and no window: a user name and password sign that user in to a tenant named after the name's
// domain, and the interactive form signs in the current OS user in a tenant named after this
// machine. Each token is fresh random text; nothing checks it.
namespace Microsoft.IdentityModel.Clients.ActiveDirectory
{
    using System;
    using System.Security;
    using System.Security.Cryptography;
    using System.Threading.Tasks;

    public enum PromptBehavior
    {
        Auto
    }

    public class PlatformParameters
    {
        public PlatformParameters(PromptBehavior promptBehavior)
        {
        }
    }

    public class UserPasswordCredential
    {
        public UserPasswordCredential(string userName, SecureString password)
        {
            this.UserName = userName;
            this.Password = password;
        }

        internal string UserName { get; }

        internal SecureString Password { get; }
    }

    public class AuthenticationResult
    {
        internal AuthenticationResult(string tenantId)
        {
            this.TenantId = tenantId;
            this.AccessToken = Convert.ToBase64String(RandomNumberGenerator.GetBytes(48));
        }

        public string TenantId { get; }

        public string AccessToken { get; }
    }

    public class AuthenticationContext
    {
        public AuthenticationContext(string authority)
        {
        }

        public Task<AuthenticationResult> AcquireTokenAsync(string resource, string clientId, Uri redirectUri, PlatformParameters parameters)
        {
            return Task.FromResult(new AuthenticationResult(Environment.MachineName));
        }

        public Task<AuthenticationResult> AcquireTokenAsync(string resource, string clientId, UserPasswordCredential userCredential)
        {
            var at = userCredential.UserName?.IndexOf('@') ?? -1;
            if (at < 1 || at == userCredential.UserName.Length - 1 || userCredential.Password == null || userCredential.Password.Length == 0)
            {
                throw new ArgumentException("Sign-in needs a user name of the form name@domain and a password.");
            }

            return Task.FromResult(new AuthenticationResult(userCredential.UserName.Substring(at + 1)));
        }
    }
}
