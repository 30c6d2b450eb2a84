namespace Microsoft.KerberosAuth.KerberosAuthInterface
{
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using Microsoft.KerberosAuth.KerberosAuthInterface.CloudOperations;
    using Microsoft.KerberosAuth.KerberosAuthInterface.Logging;
    using Microsoft.KerberosAuth.KerberosAuthInterface.Models;
    using Microsoft.KerberosAuth.KerberosAuthInterface.Service;

    /// <summary>
    /// This class serves as the implementation for IRegistrationServiceProvider
    /// The requests are sent to the corresponding server URLS.
    /// </summary>
    public class RegistrationServiceProvider : RegistrationServiceProviderBase, IRegistrationServiceProvider
    {
        /// <summary>
        /// Enable DesktopSso
        /// </summary>
        /// <param name="request">request object</param>
        /// <param name="tenantId">tenants guid</param>
        /// <returns>DesktopSsoEnablement result</returns>
        public DesktopSsoEnablementResult EnableDesktopSso(DesktopSsoRequest request, string tenantId)
        {
            // A fresh URL provider is resolved from the registry on every call, so the endpoint
            // can be swapped through the registry without touching this class.
            IUrlConstantsProvider urlConstantsProvider = ProviderRegistry.Instance.CreateInstance<IUrlConstantsProvider>();
            // The endpoint is passed on as a format string; the base class fills the tenant id
            // into it.
            return this.EnableDesktopSso(request, tenantId, urlConstantsProvider.RegistrationServiceEndPoint);
        }

        /// <summary>
        /// Get the DesktopSso status
        /// </summary>
        /// <param name="request">request object</param>
        /// <param name="tenantId">tenants guid</param>
        /// <returns>DesktopSsoStatusResult</returns>
        public DesktopSsoStatusResult GetDesktopSsoStatus(TokenAuthenticationRequest request, string tenantId)
        {
            // Resolved per call, like the enable path, so all three operations always use the same
            // registry-supplied endpoint.
            IUrlConstantsProvider urlConstantsProvider = ProviderRegistry.Instance.CreateInstance<IUrlConstantsProvider>();
            // The status request goes to the same endpoint template as the enable requests; only
            // the operation on the channel differs.
            return this.GetDesktopSsoStatus(request, tenantId, urlConstantsProvider.RegistrationServiceEndPoint);
        }

        /// <summary>
        /// sets the desktop sso flag
        /// </summary>
        /// <param name="request">request object</param>
        /// <param name="tenantId">tenant guid</param>
        /// <returns>DesktopSsoEnablementResult</returns>
        public DesktopSsoEnablementResult EnableDesktopSsoFlag(DesktopSsoEnablementRequest request, string tenantId)
        {
            // Resolved per call, like the other two operations.
            IUrlConstantsProvider urlConstantsProvider = ProviderRegistry.Instance.CreateInstance<IUrlConstantsProvider>();
            // This call only sets the flag for the tenant. Sending the account details is the
            // separate EnableDesktopSso operation.
            return this.EnableDesktopSsoFlag(request, tenantId, urlConstantsProvider.RegistrationServiceEndPoint);
        }
    }
}
