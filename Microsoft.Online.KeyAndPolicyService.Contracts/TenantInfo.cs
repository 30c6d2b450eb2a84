/*
 * Serializable tenant summary with its name, environment, region and display name.
 */
using System.Runtime.Serialization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    [DataContract]
    public class TenantInfo
    {
        [DataMember]
        public string TenantName { get; set; }

        [DataMember]
        public string TenantEnvironment { get; set; }

        [DataMember]
        public string Region { get; set; }

        [DataMember]
        public string DisplayName { get; set; }
    }
}
