namespace Microsoft.KerberosAuth.KerberosAuthInterface.CloudOperations
{
    using System.Configuration;

    /// <summary>
    /// Provides all URL constants.
    /// </summary>
    public class UrlConstantsProvider : IUrlConstantsProvider
    {
        /// <inheritdoc />
        public string AadAuthenticationEndpoint
        {
            get
            {
                // The "common" authority lets any tenant sign in; the tenant is then taken from
                // the token result.
                return "https://login.windows.net/common";
            }
        }

        /// <inheritdoc />
        public string RegistrationServiceAppId
        {
            get
            {
                return "<registration-service-app-id>";
            }
        }

        /// <inheritdoc />
        public string RegistrationServiceEndPoint
        {
            get
            {
                // Format template: {0} must be filled in, for example with a tenant id, before the
                // URL can be used. The appSettings key RegistrationServiceEndPoint overrides it.
                return ConfigurationManager.AppSettings["RegistrationServiceEndPoint"] ?? "https://{0}.registration.msappproxy.net/register";
            }
        }
    }
}
