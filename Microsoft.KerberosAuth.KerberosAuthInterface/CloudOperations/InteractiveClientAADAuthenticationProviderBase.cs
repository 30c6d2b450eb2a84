namespace Microsoft.KerberosAuth.KerberosAuthInterface.CloudOperations
{
    using Microsoft.IdentityModel.Clients.ActiveDirectory;
    using Microsoft.KerberosAuth.KerberosAuthInterface.Models;

    /// <summary>
    /// AAD authentication base class for interactive ad clienrt.
    /// </summary>
    public class InteractiveClientAADAuthenticationProviderBase
    {
        /// <summary>
        /// Get Authentication Token.
        /// </summary>
        /// <param name="promptBehavior">Authentication prompt setting.</param>
        /// <param name="aadAuthenticationEndpoint">AAD Authentication endpoint.</param>
        /// <param name="absoluteUri">Absolute uri resource.</param>
        /// <returns>AAD authentication result.</returns>
        public AADAuthenticationResult GetAuthenticationToken(PromptBehavior promptBehavior, string aadAuthenticationEndpoint, string absoluteUri)
        {
            // Blocking with GetResult turns the async ADAL call into a synchronous one; calling
            // this on a UI thread that has a synchronization context can deadlock.
            var authenticationContext = new AuthenticationContext(aadAuthenticationEndpoint);

            // The prompt behavior controls whether ADAL shows a sign-in dialog or reuses cached
            // tokens. The out-of-band redirect URI is what native clients use.
            AuthenticationResult authResult = authenticationContext.AcquireTokenAsync(
                absoluteUri,
                Constants.ConnectorAppId,
                Constants.ConnectorRedirectAddress,
                new PlatformParameters(promptBehavior)).GetAwaiter().GetResult();

            return new AADAuthenticationResult(authResult.TenantId, authResult.AccessToken);
        }

        /// <summary>
        /// Get on premises authentication token.
        /// </summary>
        /// <param name="userCredential">userCredential.</param>
        /// <param name="aadAuthenticationEndpoint">AAD Authentication endpoint.</param>
        /// <param name="absoluteUri">Absolute uri resource.</param>
        /// <returns>AAD authentication result.</returns>
        public AADAuthenticationResult GetAuthenticationToken(UserPasswordCredential userCredential, string aadAuthenticationEndpoint, string absoluteUri)
        {
            var authenticationContext = new AuthenticationContext(aadAuthenticationEndpoint);
            // This flow uses a username and password with no UI, so it fails for accounts that
            // require interactive or federated sign-in.
            var authResult = authenticationContext.AcquireTokenAsync(absoluteUri, Constants.ConnectorAppId, userCredential).GetAwaiter().GetResult();

            return new AADAuthenticationResult(authResult.TenantId, authResult.AccessToken);
        }
    }
}
