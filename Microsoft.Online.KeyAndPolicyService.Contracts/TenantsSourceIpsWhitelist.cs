namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    /// <summary>
    /// Data structure to hold source IP x-ranges
    /// </summary>
    public class TenantsSourceIpsWhitelist
    {
        /// <summary>
        /// Lowercase names match the JSON field names, including ip_ranges, so renaming them breaks
        /// deserialization.
        /// </summary>
        public string version { get; set; }

        public string environment { get; set; }

        public TenantIpRangeInfo[] tenants { get; set; }
    }

    public class TenantIpRangeInfo
    {
        public string name { get; set; }

        public string[] ip_ranges { get; set; }
    }
}
