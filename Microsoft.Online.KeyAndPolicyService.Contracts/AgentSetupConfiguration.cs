/*
 * Serializable reply to client registration calls, carrying an environment name and a client
 * certificate as text.
 */
using System.Runtime.Serialization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    [DataContract]
    public class AgentSetupConfiguration
    {
        [DataMember]
        public string EnvironmentName { get; set; }

        [DataMember]
        public string ClientCertificate { get; set; }
    }
}
