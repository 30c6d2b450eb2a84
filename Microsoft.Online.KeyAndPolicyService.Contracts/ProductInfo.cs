/*
 * Serializable product record with a name, a version and a release time.
 */
namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    [DataContract]
    public class ProductInfo
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public DateTime ReleaseDateTime { get; set; }

        public override string ToString()
        {
            // Uses the invariant culture, so the release date formats identically on every
            // machine, for example "ProductName=P Version=1.0 ReleaseDate=...".
            return string.Format(CultureInfo.InvariantCulture, "ProductName={0} Version={1} ReleaseDate={2}", this.Name, this.Version, this.ReleaseDateTime);
        }
    }
}
