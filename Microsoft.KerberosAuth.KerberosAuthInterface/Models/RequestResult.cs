namespace Microsoft.KerberosAuth.KerberosAuthInterface.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// DTO for the result of a request.
    /// </summary>
    [DataContract(Namespace = Constants.RegistrationServiceNamespace)]
    public class RequestResult
    {
        /// <summary>
        /// Gets or sets a value indicating whether the request was successful.
        /// </summary>
        [DataMember]
        public bool IsSuccessful { get; set; }

        /// <summary>
        /// Gets or sets error message if the request failed.
        /// </summary>
        [DataMember]
        public string ErrorMessage { get; set; }
    }
}
