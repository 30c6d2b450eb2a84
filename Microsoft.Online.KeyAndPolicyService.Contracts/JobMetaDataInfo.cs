using System.Globalization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    /// <summary>
    /// ScheduledJob definitions as read from configuration
    /// </summary>
    public class JobMetaDataInfo
    {
        /// <summary>
        /// Gets or sets the type name of the job implementation.
        /// </summary>
        public string JobType { get; set; }

        /// <summary>
        /// Gets or sets a name for the job
        /// </summary>
        public string JobName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the job is enabled
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets a deadline for the job to complete.
        /// </summary>
        public string TimeoutInMinutes { get; set; }

        /// <summary>
        /// Gets or Sets  serialized json configuration to be passed into the job implementation
        /// The job implementation should be able to handle the deserialization.
        /// </summary>
        public string Configuration { get; set; }

        /// <summary>
        /// Leaves out Configuration, which may be long JSON.
        /// </summary>
        public override string ToString()
        {
            // TimeoutInMinutes is a string and is printed as it stands.
            return string.Format(CultureInfo.InvariantCulture, "JobName: {0}, JobType: {1}, Enabled: {2}, TimeoutInMinutes: {3}",
                this.JobName, this.JobType, this.Enabled, this.TimeoutInMinutes);
        }
    }
}
