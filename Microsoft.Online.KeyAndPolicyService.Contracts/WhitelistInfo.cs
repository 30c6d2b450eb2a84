/*
 * Serializable whitelist pointer holding a blob SAS URI, a hash of the content, and the minutes
 * between update checks.
 */
using System.Runtime.Serialization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    [DataContract]
    public class WhitelistInfo
    {
        [DataMember]
        public string WhitelistBlobSasUri { get; set; }

        [DataMember]
        public string WhitelistHash { get; set; }

        [DataMember]
        public int CheckForUpdatesFrequencyInMinutes { get; set; }
    }
}
