namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    /// <summary>
    /// State of one proxy cloud service; both times are nullable, so an empty value means it was
    /// never set.
    /// </summary>
    [DataContract]
    public class ProxyCloudServiceInfo
    {
        /// <summary>
        /// Gets or sets region
        /// </summary>
        [DataMember]
        public string Region { get; set; }

        /// <summary>
        /// Gets or sets proxy service id
        /// </summary>
        [DataMember]
        public string ProxyServiceId { get; set; }

        /// <summary>
        /// Gets or sets environment
        /// </summary>
        [DataMember]
        public string Environment { get; set; }

        /// <summary>
        /// Gets or sets status
        /// </summary>
        [DataMember]
        public string Status { get; set; }

        /// <summary>
        /// Gets or sets creation time
        /// </summary>
        [DataMember]
        public DateTime? CreatedDateTime { get; set; }

        /// <summary>
        /// Gets or sets last poll time
        /// </summary>
        [DataMember]
        public DateTime? LastPollDateTime { get; set; }

        public override string ToString()
        {
            // A null time prints as empty text.
            return string.Format(CultureInfo.InvariantCulture, "Region:{0}, Id:{1}, Environment:{2}, Status:{3}, CreatedAt:{4} LastPolled:{5}", this.Region, this.ProxyServiceId, this.Environment, this.Status, this.CreatedDateTime, this.LastPollDateTime);
        }
    }
    /// <summary>
    /// Action names carried as text in ProxyControllerRequest.RequestedAction.
    /// </summary>
    public class RequestedAction
    {
        public const string AddCloudService = "AddCloudService";
        public const string DeleteCloudService = "DeleteCloudService";
        public const string UpgradeCloudService = "UpgradeCloudService";
    }
    /// <summary>
    /// Command for a proxy service; RequestedAction is expected to hold one of the RequestedAction
    /// constants.
    /// </summary>
    public class ProxyControllerRequest
    {
        /// <summary>
        /// Gets or sets request timestamp
        /// </summary>
        public DateTime RequestTimestamp { get; set; }

        /// <summary>
        /// Gets or sets proxy service id
        /// </summary>
        public string ProxyServiceId { get; set; }

        /// <summary>
        /// Gets or sets proxy instance id
        /// </summary>
        public string ProxyInstanceId { get; set; }

        /// <summary>
        /// Gets or sets environment
        /// </summary>
        public string Environment { get; set; }

        /// <summary>
        /// Gets or sets region
        /// </summary>
        public string Region { get; set; }

        /// <summary>
        /// Gets or sets action requested for proxy service.
        /// </summary>
        public string RequestedAction { get; set; }

        /// <summary>
        /// Gets or sets bool indicate whether to force stop the service
        /// or upgrade existing one.
        /// </summary>
        public bool Force { get; set; }
        
        /// <summary>
        /// Gets or sets proxy version
        /// </summary>
        public string ProxyVersion { get; set; }

    }
}
