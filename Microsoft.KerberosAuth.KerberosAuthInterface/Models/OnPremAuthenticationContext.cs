namespace Microsoft.KerberosAuth.KerberosAuthInterface.Models
{
    using System.Security;
    using Microsoft.KerberosAuth.KerberosAuthInterface.Service;
    using Microsoft.KerberosAuth.KerberosAuthInterface.Utilities;

    /// <summary>
    /// Represents the context off premises account.
    /// </summary>
    public class OnPremAuthenticationContext : Credential
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OnPremAuthenticationContext"/> class.
        /// </summary>
        /// <param name="samAccountName">Sam Account Name e.g. domain\username.</param>
        /// <param name="password">Password for the account.</param>
        public OnPremAuthenticationContext(string samAccountName, SecureString password) : base(samAccountName, password)
        {
            this.SamAccountName = samAccountName;
            string username, domainFqdn;
            // Parsing happens only after the base constructor has run, so Username briefly holds
            // the full SAM name before this line replaces it.
            ActiveDirectoryUtilities.CrackSamAccountName(this.SamAccountName, out username, out domainFqdn);
            this.Username = username;
            this.DomainName = domainFqdn;
        }

        /// <summary>
        /// Gets Domain name.
        /// </summary>
        public string DomainName { get; private set; }

        /// <summary>
        /// Gets SAM Account Name.
        /// </summary>
        public string SamAccountName { get; private set; }
    }
}
