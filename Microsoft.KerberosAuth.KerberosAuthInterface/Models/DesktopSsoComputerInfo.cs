namespace Microsoft.KerberosAuth.KerberosAuthInterface.Models
{
    /// <summary>
    /// Stores information about desktop sso computer account.
    /// </summary>
    public class DesktopSsoComputerInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DesktopSsoComputerInfo"/> class.
        /// </summary>
        /// <param name="computerName">Name of the computer in this domain.</param>
        /// <param name="domainFqdn">Domain FQDN.</param>
        /// <param name="secret">Secret associated with this computer.</param>
        public DesktopSsoComputerInfo(string computerName, string domainFqdn, string secret)
        {
            // No validation is done here; null or empty values are stored as given.
            this.ComputerName = computerName;
            this.DomainFqdn = domainFqdn;
            // Secret is held as a plain string and is copied into DesktopSsoRequest when
            // enablement is sent.
            this.Secret = secret;
        }

        /// <summary>
        /// Gets or sets computer name.
        /// </summary>
        public string ComputerName { get; set; }

        /// <summary>
        /// Gets or sets domain FQDN.
        /// </summary>
        public string DomainFqdn { get; set; }

        /// <summary>
        /// Gets or sets secret.
        /// </summary>
        public string Secret { get; set; }
    }
}
