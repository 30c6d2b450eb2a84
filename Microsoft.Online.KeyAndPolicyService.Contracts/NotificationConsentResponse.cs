/*
 * Serializable consent reply. It records the response value, when it was given, and the user and
 * machine that gave it.
 */
using System;
using System.Runtime.Serialization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    [DataContract]
    public class NotificationConsentResponse
    {
        /// <summary>
        /// These are public fields rather than properties, and DataMember serializes them the same
        /// way.
        /// </summary>
        [DataMember]
        public NotificationConsentResponseType Response;

        [DataMember]
        public DateTime ResponseTime;

        [DataMember]
        public string UserId;

        [DataMember]
        public string MachineId;
    }
}
