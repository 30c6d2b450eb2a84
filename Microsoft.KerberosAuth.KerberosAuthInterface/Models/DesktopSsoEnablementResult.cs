namespace Microsoft.KerberosAuth.KerberosAuthInterface.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the result of DSSO enablement request.
    /// </summary>
    [DataContract(Namespace = Constants.RegistrationServiceNamespace)]
    public class DesktopSsoEnablementResult : RequestResult
    {
    }
}
