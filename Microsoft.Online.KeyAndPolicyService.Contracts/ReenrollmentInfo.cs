/*
 * Serializable reply to CheckForReenroll, saying whether the agent should reenroll and how many
 * minutes to wait before asking again.
 */
using System.Runtime.Serialization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    [DataContract]
    public class ReenrollmentInfo
    {
        [DataMember]
        public bool ShouldReenroll { get; set; }

        [DataMember]
        public int CheckForReenrollFrequencyInMinutes { get; set; }
    }
}
