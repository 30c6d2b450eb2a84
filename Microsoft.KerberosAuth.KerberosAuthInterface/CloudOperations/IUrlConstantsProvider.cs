namespace Microsoft.KerberosAuth.KerberosAuthInterface.CloudOperations
{
    /// <summary>
    /// Provides all the URL constants.
    /// </summary>
    public interface IUrlConstantsProvider
    {
        /// <summary>
        /// Gets AAD Authentication endpoint.
        /// </summary>
        string AadAuthenticationEndpoint { get; }

        /// <summary>
        /// Gets Registration service app Id.
        /// </summary>
        string RegistrationServiceAppId { get; }

        /// <summary>
        /// Gets Registration endpoint.
        /// </summary>
        string RegistrationServiceEndPoint { get; }
    }
}
