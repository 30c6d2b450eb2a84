/*
 * Serializable certificate record holding a name, a Base64 payload, a hash, an hourly refresh
 * interval, and last-update and expiry times.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    [DataContract]
    public class CertificateInfo
    {

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string PayloadBase64Encoded { get; set; }

        [DataMember]
        public string Hash { get; set; }

        [DataMember]
        public int CheckForUpdatesFrequencyInHours { get; set; }

        [DataMember]
        public DateTime LastUpdated { get; set; }

        [DataMember]
        public DateTime ExpirationDate { get; set; }

        public override string ToString()
        {
            // Uses the invariant culture so dates and numbers read the same on every machine, and
            // it leaves the payload and hash out of the logged text.
            return string.Format(CultureInfo.InvariantCulture, "Name='{0}', CheckForUpdatesFrequencyInHours='{1}', LastUpdated='{2}', ExpirationDate='{3}'", 
                this.Name, this.CheckForUpdatesFrequencyInHours, this.LastUpdated, this.ExpirationDate);
        }
    }
}
