/*
 * Serializable agent metrics: the latest released version, plus a per-version list of how many
 * clients run each product version.
 */
using System.Globalization;
using System.Runtime.Serialization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    [DataContract]
    public class ProductMetricsInfo
    {
        /// <summary>
        /// This is the latest released agent version.
        /// </summary>
        [DataMember]
        public string LatestVersion { get; set; }
       
        [DataMember]
        public ProductVersion[] ProductVersions { get; set; }
    }

    [DataContract]
    public class ProductVersion
    {
        [DataMember]
        public string ProductName { get; set; }

        [DataMember]
        public string VersionNumber { get; set; }

        [DataMember]
        public int TotalClients { get; set; }

        /// <summary>
        /// Joins the three values with '#' under the invariant culture. For example, product "P",
        /// version "1.0" and 5 clients give "P#1.0#5".
        /// </summary>
        internal string FormattedString
        {
            get
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}#{1}#{2}", this.ProductName, this.VersionNumber, this.TotalClients);
            }
        }

        public override string ToString()
        {
            // Gives the same data as FormattedString, but labeled for reading in logs.
            return string.Format(CultureInfo.InvariantCulture, "Name:{0}, Version:{1}, TotalClients:{2}", this.ProductName, this.VersionNumber, this.TotalClients);
        }
    }
}
