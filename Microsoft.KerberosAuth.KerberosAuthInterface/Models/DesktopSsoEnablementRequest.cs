namespace Microsoft.KerberosAuth.KerberosAuthInterface.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a request to the rest service for enabling desktop sso on premise.
    /// </summary>
    [DataContract(Namespace = Constants.RegistrationServiceNamespace)]
    public class DesktopSsoEnablementRequest : TokenAuthenticationRequest
    {
        /// <summary>
        /// Gets and sets the flag which represents whether DSSO should be enabled.
        /// </summary>
        [DataMember]
        public bool Enable { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DesktopSsoEnablementRequest"/> class.
        /// </summary>
        /// <param name="authenticationToken">Authentication token constructed for this request.</param>
        /// <param name="enable">Flag used to indicate whether DSSO should be enabled.</param>
        public DesktopSsoEnablementRequest(string authenticationToken, bool enable) : base(authenticationToken)
        {
            // Enable travels as a DataMember, so it is serialized to the registration service
            // alongside the token from the base class.
            this.Enable = enable;
        }
    }
}
