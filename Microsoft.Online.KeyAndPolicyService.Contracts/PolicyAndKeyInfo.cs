using System.Runtime.Serialization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    /// <summary>
    /// KnownType allows the event hub variant to go out where this base type is declared.
    /// </summary>
    [DataContract]
    [KnownType(typeof(PolicyAndEventHubKeyInfo))]
    public class PolicyAndKeyInfo
    {
        /// <summary>
        /// Gets or sets customer name
        /// </summary>
        [DataMember]
        public string CustomerName { get; set; }

        /// <summary>
        /// Gets or sets value indicating if the tenant has monitoring enabled
        /// </summary>
        [DataMember]
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets frequency to refresh policies and keys in minutes
        /// </summary>
        [DataMember]
        public int RefreshFrequencyInMinutes { get; set; }

        /// <summary>
        /// Gets or sets policy
        /// </summary>
        [DataMember]
        public Policy MonitoringPolicy { get; set; }

        /// <summary>
        /// Gets or sets environment
        /// </summary>
        [DataMember]
        public string Environment { get; set; }

        /// <summary>
        /// Gets or sets Keys for uploading metadata about the current monitoring data
        /// </summary>
        [DataMember]
        public DataUploadInfo MonitoringDataMetadataInfo { get; set; }

        /// <summary>
        /// Gets or sets Keys for uploading monitoring data
        /// </summary>
        [DataMember]
        public DataUploadInfo MonitoringDataUploadInfo { get; set; }
    }

    /// <summary>
    /// Its MonitoringDataUploadInfo hides the base property with the same name; the base and hiding
    /// properties are stored separately, so setting one leaves the other unchanged.
    /// </summary>
    [DataContract]
    public class PolicyAndEventHubKeyInfo : PolicyAndKeyInfo
    {
        [DataMember]
        public EventHubDataUploadInfo MonitoringDataUploadInfo { get; set; }
    }
}
