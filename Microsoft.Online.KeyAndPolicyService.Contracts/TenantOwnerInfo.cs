/*
 * Serializable holder for a tenant owner's identifier.
 */
using System.Runtime.Serialization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    [DataContract]
    public class TenantOwnerInfo
    {
        [DataMember]
        public string OwnerId { get; set; }
    }
}
