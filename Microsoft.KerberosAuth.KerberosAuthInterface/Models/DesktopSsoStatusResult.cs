namespace Microsoft.KerberosAuth.KerberosAuthInterface.Models
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the result of DSSO status request.
    /// </summary>
    [DataContract(Namespace = Constants.RegistrationServiceNamespace)]
    [Serializable]
    [KnownType(typeof(RequestResult))]
    public class DesktopSsoStatusResult : RequestResult
    {
        /// <summary>
        /// Gets or sets a value indicating whether DSSO has been enabled.
        /// </summary>
        [DataMember]
        public bool Enable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether DSSO computer account exists.
        /// </summary>
        [DataMember]
        public bool Exists { get; set; }

        /// <summary>
        /// Gets or sets the domain names.
        /// </summary>
        [DataMember]
        public List<string> Domains { get; set; }
    }
}
