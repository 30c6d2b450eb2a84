/*
 * Serializable description of one event hub: its namespace, its region pair, its partition count
 * and consumer groups, and the credentials used to reach it. The IEventHubManager read operations
 * return sequences of these objects.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    [DataContract]
    public class EventHubPolicyInfo
    {

        [DataMember]
        public string ServiceBusNamespace { get; set; }

        [DataMember]
        public string Region { get; set; }

        [DataMember]
        public string FailoverRegion { get; set; }

        [DataMember]
        public string EventHubName  { get; set; }

        /// <summary>
        /// This holds text, not the EventHubAccessMode enum, so serializers pass it through
        /// unchecked.
        /// </summary>
        [DataMember]
        public string EventHubAccessMode { get; set; }

        [DataMember]
        public int PartitionCount { get; set; }

        [DataMember]
        public string SharedAccessSignature { get; set; }

        /// <summary>
        /// Gives the lifetime in minutes of SharedAccessSignature, so a client knows when to fetch
        /// a new one.
        /// </summary>
        [DataMember]
        public int SharedAccessSignatureValidityDurationInMinutes { get; set; }

        [DataMember]
        public string EventHubConnectionString { get; set; }
        
        [DataMember]
        public IEnumerable<string> ConsumerGroups { get; set; }

        /// <summary>
        /// Uses the invariant culture and omits the signature and connection string. For example,
        /// groups "a" and "b" print as "ConsumerGroups: a;b".
        /// </summary>
        public override string ToString()
        {
            // No ConsumerGroups are written as an empty list.
            return string.Format(CultureInfo.InvariantCulture, "SBNamespace: '{0}', EHName: '{1}', RegionPair: '{2} [{3}]', Partitions: '{4}', ConsumerGroups: {5}", 
                this.ServiceBusNamespace, this.EventHubName, this.Region, this.FailoverRegion, this.PartitionCount, string.Join(";", (this.ConsumerGroups ?? Enumerable.Empty<string>()).ToArray()));
        }
    }
}
