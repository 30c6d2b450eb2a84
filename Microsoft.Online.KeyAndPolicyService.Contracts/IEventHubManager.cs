using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    /// <summary>
    /// WCF REST contract for managing event hub policies, keyed by partner and region, and for
    /// adding consumer groups. Writes use the POST, PUT and DELETE verbs, and reads return JSON
    /// sequences of EventHubPolicyInfo. Every operation takes an authorizedParty argument from the
    /// query string.
    /// </summary>
    [ServiceContract]
    public interface IEventHubManager
    {
        /// <summary>
        /// The parameter newPolicyJson does not appear in the template, so it is read from the JSON
        /// request body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/EventHubPolicy/{partnerName}/{region}?authorizedParty={authorizedParty}", RequestFormat = WebMessageFormat.Json)]
        void AddOrUpdateEventHubPolicy(string authorizedParty, string partnerName, string region, string newPolicyJson);

        /// <summary>
        /// Uses PUT with all four values taken from the path and query, so the request needs no
        /// body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/EventHubPolicy/ConsumerGroups/{partnerName}/{eventHubName}?consumerGroupName={consumerGroupName}&authorizedParty={authorizedParty}", RequestFormat = WebMessageFormat.Json)]
        void AddConsumerGroup(string eventHubName, string consumerGroupName, string authorizedParty, string partnerName);

        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "/EventHubPolicy/{partnerName}/{region}?authorizedParty={authorizedParty}")]
        void DeleteEventHubPolicy(string authorizedParty, string partnerName, string region);

        /// <summary>
        /// Here partnerName and region are query parameters rather than path segments, so a caller
        /// may leave them out and they arrive as null.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "/EventHubPolicy?authorizedParty={authorizedParty}&partnerName={partnerName}&region={region}")]
        IEnumerable<EventHubPolicyInfo> GetEventHubPolicy(string authorizedParty, string partnerName, string region);

        /// <summary>
        /// Same shape as the consumer variant below, differing only in the publisher path segment.
        /// The partner is bound from the path and the region from the query.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "/EventHubPolicy/publisher/{partnerName}?authorizedParty={authorizedParty}&region={region}")]
        IEnumerable<EventHubPolicyInfo> GetEventHubPublisherPolicy(string authorizedParty, string partnerName, string region);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "/EventHubPolicy/consumer/{partnerName}?authorizedParty={authorizedParty}&region={region}")]
        IEnumerable<EventHubPolicyInfo> GetEventHubConsumerPolicy(string authorizedParty, string partnerName, string region);
    }
}
