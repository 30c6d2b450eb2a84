namespace Microsoft.KerberosAuth.KerberosAuthInterface.Service
{
    using Microsoft.KerberosAuth.KerberosAuthInterface.Models;
    using System.ServiceModel;
    using System.Threading.Tasks;

    /// <summary>
    /// Desktop sso activation service.
    /// </summary>
    [ServiceContract]
    public interface IDesktopSsoAuthenticationService
    {
        /// <summary>
        /// Enables desktop sso by forwarding the request to registration service.
        /// </summary>
        /// <param name="enablementRequest">Enablement request.</param>
        /// <returns>Enablement result.</returns>
        [OperationContract]
        Task<DesktopSsoEnablementResult> EnableDesktopSsoAsync(DesktopSsoRequest enablementRequest);

        /// <summary>
        /// Checks if desktop sso is enabled.
        /// </summary>
        /// <param name="statusRequest">Status request.</param>
        /// <returns>Status response.</returns>
        [OperationContract]
        Task<DesktopSsoStatusResult> GetDesktopSsoStatusAsync(TokenAuthenticationRequest statusRequest);

        /// <summary>
        /// Flag enable or diable os this user.
        /// </summary>
        /// <param name="statusRequest">captures the dsso enablement or disablement</param>
        /// <returns>result</returns>
        [OperationContract]
        Task<DesktopSsoEnablementResult> EnableDesktopSsoFlagAsync(DesktopSsoEnablementRequest statusRequest);
    }
}
