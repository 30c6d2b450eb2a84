using System.Collections.Generic;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    /// <summary>
    /// Data structure to hold source IP x-ranges
    /// </summary>
    public class TenantNamedNetworkIpRanges
    {
        /// <summary>
        /// Version label for the set of ranges, kept as text.
        /// </summary>
        public string Version { get; set; }

        public List<NamedNetworkIpRanges> NamedNetworkIpRanges { get; set; }
    }
}
