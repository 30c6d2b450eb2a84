namespace Microsoft.KerberosAuth.KerberosAuthInterface.Models
{
    /// <summary>
    /// Represents the result of an AAD token acquisition.
    /// </summary>
    public class AADAuthenticationResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AADAuthenticationResult"/> class.
        /// </summary>
        /// <param name="tenantId">Tenant Id of the Directory that contains the application.</param>
        /// <param name="accessToken">Access token for the Tenant associated with the Azure resource id.</param>
        public AADAuthenticationResult(string tenantId, string accessToken)
        {
            // Both values come straight from the token response: TenantId identifies the directory
            // and AccessToken authorizes the calls that follow.
            this.TenantId = tenantId;
            this.AccessToken = accessToken;
        }

        public string AccessToken { get; private set; }

        public string TenantId { get; private set; }
    }
}
