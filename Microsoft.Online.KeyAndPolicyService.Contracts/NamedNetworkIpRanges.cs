using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    /// <summary>
    /// CIDR ranges for one named network.
    /// </summary>
    [DataContract]
    public class NamedNetworkIpRanges
    {
        [DataMember]
        public string NetworkName { get; set; }

        [DataMember]
        public IEnumerable<string> CidrIpRanges { get; set; }
    }
}
