using System.Globalization;
using System.Runtime.Serialization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    /// <summary>
    /// Upload location and key for one blob container.
    /// </summary>
    [DataContract]
    public class BlobContainerAccessInfo
    {
        /// <summary>
        /// Gets or sets URI for BlobEndpoint 
        /// </summary>
        [DataMember]
        public string BlobEndpoint { get; set; }

        /// <summary>
        /// Gets or sets Number of minutes until AuthKey expires
        /// </summary>
        [DataMember]
        public int AuthKeyExpiryDurationInMinutes { get; set; }
        
        /// <summary>
        /// Gets or sets Base64 encoded key to access the blob container. 
        /// </summary>
        [DataMember]
        public string AuthKey { get; set; }

        /// <summary>
        /// Gets or sets Name of the container.
        /// </summary>
        [DataMember]
        public string ContainerName { get; set; }

        /// <summary>
        /// Uses the current culture, so the logged expiry number may format differently from
        /// machine to machine. The key itself is not written, only whether there is one.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "BlobEndpoint={0}, AuthKey={1}, Duration={2}, Container={3}", 
                this.BlobEndpoint, string.IsNullOrEmpty(this.AuthKey) ? string.Empty : "****", this.AuthKeyExpiryDurationInMinutes, this.ContainerName);
        }
    }
}
