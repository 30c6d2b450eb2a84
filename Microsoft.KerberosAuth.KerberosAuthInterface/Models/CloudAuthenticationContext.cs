namespace Microsoft.KerberosAuth.KerberosAuthInterface.Models
{
    /// <summary>
    /// Represents the context required to do the necessary authentication checks when accessing cloud resources.
    /// </summary>
    public class CloudAuthenticationContext
    {
        /// <summary>
        /// Holds the cloud token claim and the tenant it belongs to.
        /// </summary>
        public string TokenClaim { get; set; }

        public string TenantId { get; set; }
    }
}
