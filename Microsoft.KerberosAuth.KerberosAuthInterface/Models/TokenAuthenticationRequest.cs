namespace Microsoft.KerberosAuth.KerberosAuthInterface.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represent a wrapper for AAD authentication token.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Microsoft.ApplicationProxy.Common.Security.AadSecurity")]
    public class TokenAuthenticationRequest
    {
        /// <summary>
        /// Gets or sets the Azure AD Access Token for the user.
        /// </summary>
        [DataMember]
        public string AuthenticationToken { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenAuthenticationRequest"/> class.
        /// </summary>
        /// <param name="authenticationToken">Azure AD Access Token for the user.</param>
        public TokenAuthenticationRequest(string authenticationToken)
        {
            // The token is sent as a DataMember under the AadSecurity namespace, separate from the
            // registration namespace that the derived types use.
            this.AuthenticationToken = authenticationToken;
        }
    }
}
