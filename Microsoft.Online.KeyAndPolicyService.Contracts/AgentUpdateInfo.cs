/*
 * Serializable reply to CheckForAgentUpdate: a product's latest version, its download URI, and how
 * many hours an agent waits between update checks.
 */
using System.Runtime.Serialization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    [DataContract]
    public class AgentUpdateInfo
    {
        [DataMember]
        public string ProductName { get; set; }

        [DataMember]
        public string LatestVersion { get; set; }

        [DataMember]
        public int CheckForUpdatesFrequencyInHours { get; set; }

        [DataMember]
        public string DownloadUri { get; set; }
    }
}
