/*
 * Serializable upload keys that extend the event hub upload info with a resource type and consumer
 * groups.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    [DataContract]
    public class KeysInfo : EventHubDataUploadInfo
    {
        public KeysInfo()
        {
        }

        /// <summary>
        /// Copies only the three base DataUploadInfo fields. BlobSasKeyForConsumer, ResourceType
        /// and ConsumerGroups stay null, and a null argument throws NullReferenceException.
        /// </summary>
        public KeysInfo(DataUploadInfo dataUploadInfo)
        {
            this.AuthKey = dataUploadInfo.AuthKey;
            this.AuthKeyExpiryDurationInMinutes = dataUploadInfo.AuthKeyExpiryDurationInMinutes;
            this.RequestUri = dataUploadInfo.RequestUri;
        }

        [DataMember]
        public string ResourceType { get; set; }

        [DataMember]
        public IEnumerable<string> ConsumerGroups { get; set; }
    }
}
