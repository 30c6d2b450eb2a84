/*
 * Serializable wrapper around a monitoring policy kept as raw XML text.
 */
using System.Runtime.Serialization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    [DataContract]
    public class Policy
    {
        [DataMember]
        public string MonitoringPolicyXmlContents { get; set; }
    }
}
