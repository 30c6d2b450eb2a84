namespace Microsoft.KerberosAuth.KerberosAuthInterface.Models
{
    /// <summary>
    /// Constants for registration service.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Registration service namespace.
        /// </summary>
        internal const string RegistrationServiceNamespace = "http://schemas.datacontract.org/2004/07/Microsoft.ApplicationProxy.Common.RegistrationCommons.Registration";
    }
}
