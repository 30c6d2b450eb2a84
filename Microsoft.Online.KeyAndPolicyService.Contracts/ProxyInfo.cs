/*
 * Serializable proxy record with the deployment type and the times three kinds of certificate were
 * last downloaded.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    [DataContract]
    public class ProxyInfo
    {
        [DataMember]
        public string DeploymentType { get; set; }

        [DataMember]
        public DateTime? AuthenticationCertLastDownloaded { get; set; }

        [DataMember]
        public DateTime? DeviceCertLastDownloaded { get; set; }

        [DataMember]
        public DateTime? ProxyRootCaCertLastDownloaded { get; set; }

        public override string ToString()
        {
            // A null timestamp formats as empty text, so a certificate never downloaded prints as
            // Device=''.
            return string.Format(CultureInfo.InvariantCulture, "DeploymentType='{0}', Last downloaded cert time Auth='{1}', Device='{2}', ProxyRoot='{3}'",
                this.DeploymentType, this.AuthenticationCertLastDownloaded, this.DeviceCertLastDownloaded, this.ProxyRootCaCertLastDownloaded);
        }
    }
}
