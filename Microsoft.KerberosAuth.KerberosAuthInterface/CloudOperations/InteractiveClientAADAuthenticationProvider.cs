/*
 * Gets an Azure AD access token for the registration service, either through an interactive prompt
 * or from a username and password. Each overload looks up the authority endpoint and the resource
 * app id from the registered IUrlConstantsProvider, then hands off to the matching base-class
 * overload, which returns the tenant id and access token.
 */
namespace Microsoft.KerberosAuth.KerberosAuthInterface.CloudOperations
{
    using Microsoft.IdentityModel.Clients.ActiveDirectory;
    using Microsoft.KerberosAuth.KerberosAuthInterface.Models;
    using Microsoft.KerberosAuth.KerberosAuthInterface.Utilities;
    using System;

    /// <summary>
    /// Represents the class for acquiring AAD token for an interactive user within an application.
    /// </summary>
    public class InteractiveClientAADAuthenticationProvider : InteractiveClientAADAuthenticationProviderBase, IAADAuthenticationProvider
    {
        /// <inheritdoc />
        public AADAuthenticationResult GetAuthenticationToken(PromptBehavior promptBehavior)
        {
            // The provider is resolved on each call. RegistrationServiceAppId is passed as the
            // resource, so the token is scoped to the registration service.
            var urlConstantsProvider = ProviderRegistry.Instance.CreateInstance<IUrlConstantsProvider>();

            // Acquire Token for Connector application.
            return this.GetAuthenticationToken(
                promptBehavior,
                urlConstantsProvider.AadAuthenticationEndpoint,
                urlConstantsProvider.RegistrationServiceAppId);
        }

        /// <inheritdoc />
        public AADAuthenticationResult GetAuthenticationToken(Credential creds)
        {
            // A null credential fails here, before any provider lookup or token request.
            if (creds == null)
            {
                throw new ArgumentNullException("creds");
            }

            // The token request gets its own copy of the password via SecureString.Copy, so the
            // caller's SecureString is left untouched.
            var urlConstantsProvider = ProviderRegistry.Instance.CreateInstance<IUrlConstantsProvider>();

            // Acquire Token for Connector application according Credential.
            return this.GetAuthenticationToken(
                new UserPasswordCredential(creds.Username, creds.Password.Copy()),
                urlConstantsProvider.AadAuthenticationEndpoint,
                urlConstantsProvider.RegistrationServiceAppId);
        }
    }
}
