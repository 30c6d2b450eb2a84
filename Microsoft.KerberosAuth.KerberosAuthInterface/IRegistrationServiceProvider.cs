namespace Microsoft.KerberosAuth.KerberosAuthInterface
{
    using System.Linq;
    using System.ServiceModel;
    using Microsoft.KerberosAuth.KerberosAuthInterface.Models;

    /// <summary>
    /// Interface for interacting with Registration Service.
    /// </summary>
    public interface IRegistrationServiceProvider
    {
        /// <summary>
        /// Enables desktop sso using the registration service. 
        /// </summary>
        /// <param name="request">Activation request consisting of the token and sso computer account information.</param>
        /// <param name="tenantId">Id of the tenant.</param>
        /// <returns>If enablement request was successful or not.</returns>
        DesktopSsoEnablementResult EnableDesktopSso(DesktopSsoRequest request, string tenantId);

        /// <summary>
        /// Gets desktop sso status from registration service.
        /// </summary>
        /// <param name="request">Request with AAD authentication token.</param>
        /// <param name="tenantId">Id of the tenant.</param>
        /// <returns>result with status, existence of computer accounts and domain names.</returns>
        DesktopSsoStatusResult GetDesktopSsoStatus(TokenAuthenticationRequest request, string tenantId);

        /// <summary>
        /// Sets the desktop sso enablement flag using the registration service.
        /// </summary>
        /// <param name="request">Request with AAD authentication token and the enablement flag.</param>
        /// <param name="tenantId">Id of the tenant.</param>
        /// <returns>If the request was successful or not.</returns>
        [OperationContract]
        DesktopSsoEnablementResult EnableDesktopSsoFlag(DesktopSsoEnablementRequest request, string tenantId);
    }
}
