namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Points to the blob holding tenants' source IP ranges.
    /// </summary>
    [DataContract]
    public class TenantsIpRangesBlobInfo
    {
        /// <summary>
        /// Gets or sets Shared access signature to access the blob containing JSON structure with 
        /// source IP x-ranges.
        /// </summary>
        [DataMember]
        public string BlobSasUri { get; set; }
    }
}
