/*
 * Serializable page of tenant summaries. NextPageToken carries the continuation value for
 * requesting the following page.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    [DataContract]
    public class TenantPagedCollection
    {
        [DataMember]
        public List<TenantInfo> TenantsInfo { get; set; }

        [DataMember]
        public string NextPageToken { get; set; }
    }
}
