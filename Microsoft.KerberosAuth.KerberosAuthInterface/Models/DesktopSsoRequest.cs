namespace Microsoft.KerberosAuth.KerberosAuthInterface.Models
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a request to enable DesktopSso.
    /// </summary>
    [DataContract(Namespace = Constants.RegistrationServiceNamespace)]
    public class DesktopSsoRequest : TokenAuthenticationRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DesktopSsoRequest"/> class.
        /// </summary>
        /// <param name="enable">Enable flag.</param>
        /// <param name="desktopSsoComputerInfo">Desktop sso computer information.</param>
        /// <param name="authenticatedToken">Authenticated token.</param>
        public DesktopSsoRequest(bool enable, DesktopSsoComputerInfo desktopSsoComputerInfo, string authenticatedToken) : base(authenticatedToken)
        {
            // Checked before any field is read, so a null argument fails with a named parameter
            // rather than a NullReferenceException.
            if (desktopSsoComputerInfo == null)
            {
                throw new ArgumentNullException("desktopSsoComputerInfo");
            }

            this.Enable = enable;
            // The three values are copied, not linked, so changing desktopSsoComputerInfo
            // afterwards does not change this request.
            this.Secret = desktopSsoComputerInfo.Secret;
            this.DomainName = desktopSsoComputerInfo.DomainFqdn;
            this.ComputerName = desktopSsoComputerInfo.ComputerName;
        }

        /// <inheritdoc />
        public DesktopSsoRequest(bool enable, string secret, string domainFqdn, string computerName, string authenticatedToken) : base(authenticatedToken)
        {
            // Same mapping as the other constructor, but without a null check because the fields
            // are passed in directly.
            this.Enable = enable;
            this.Secret = secret;
            this.DomainName = domainFqdn;
            this.ComputerName = computerName;
        }

        /// <summary>
        /// Gets or sets a value indicating whether DesktopSSO is being enabled or disabled.
        /// </summary>
        [DataMember]
        public bool Enable { get; set; }
    
        /// <summary>
        /// Gets or sets Secret for the computer account.
        /// </summary>
        [DataMember]
        public string Secret { get; set; }

        /// <summary>
        /// Gets or sets DomainName.
        /// </summary>
        [DataMember]
        public string DomainName { get; set; }
    
        /// <summary>
        /// Gets or sets the Name of the computer.
        /// </summary>
        [DataMember]
        public string ComputerName { get; set; }
    }
}
