namespace Microsoft.KerberosAuth.KerberosAuthInterface.CloudOperations
{
    using Microsoft.IdentityModel.Clients.ActiveDirectory;
    using Microsoft.KerberosAuth.KerberosAuthInterface.Models;

    /// <summary>
    /// Interface for acquiring AAD token.
    /// </summary>
    public interface IAADAuthenticationProvider
    {
        /// <summary>
        /// Get Authentication Token.
        /// </summary>
        /// <param name="promptBehavior">Authentication prompt setting.</param>
        /// <returns>AAD authentication result.</returns>
        AADAuthenticationResult GetAuthenticationToken(PromptBehavior promptBehavior);

        /// <summary>
        /// Get Authentication Token.
        /// </summary>
        /// <param name="creds">Username and password for authentication.</param>
        /// <returns>AAD authentication result.</returns>
        AADAuthenticationResult GetAuthenticationToken(Credential creds);
    }
}
