/*
 * Serializable upload target made of a request URI, an auth key and the minutes until that key
 * expires.
 */
using System.Runtime.Serialization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    /// <summary>
    /// The KnownType attributes let a member typed as DataUploadInfo carry a KeysInfo or
    /// EventHubDataUploadInfo instance on the wire.
    /// </summary>
    [DataContract]
    [KnownType(typeof(KeysInfo))]
    [KnownType(typeof(EventHubDataUploadInfo))]
    public class DataUploadInfo
    {
        [DataMember]
        public string RequestUri { get; set; }
        
        [DataMember]
        public string AuthKey { get; set; }
        
        [DataMember]
        public int AuthKeyExpiryDurationInMinutes { get; set; }       
    }

    [DataContract]
    public class EventHubDataUploadInfo : DataUploadInfo
    {
        [DataMember]
        public string BlobSasKeyForConsumer { get; set; }
    }
}
