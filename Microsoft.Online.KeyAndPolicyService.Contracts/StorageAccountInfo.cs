/*
 * Serializable pairing of a storage account name with its connection string.
 */
using System.Runtime.Serialization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    [DataContract]
    public class StorageAccountInfo
    {
        [DataMember]
        public string AccountName { get; set; }
        [DataMember]
        public string ConnectionString { get; set; }
    }
}
