namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    /// <summary>
    /// KeyAndPolicy Service Notification Consent Response Interface
    /// </summary>
    [ServiceContract]
    public interface INotificationConsentResponseManager
    {
        /// <summary>
        /// Every argument travels in the path or query string, so the request has no body; WCF
        /// converts responseTime and response from query text, and text that fails conversion is
        /// rejected before the method runs.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = "PUT",
            UriTemplate = "/NotificationConsentResponses/{tenantName}/{tenantEnvironment}/{machineId}?userId={userId}&response={response}&responseTime={responseTime}")]
        void SetNotificationConsentResponse(string tenantName, string tenantEnvironment, string machineId, string userId, NotificationConsentResponseType response, DateTime responseTime);

        /// <summary>
        /// The userId query value is the only thing separating two users on the same machine, so it
        /// must match the value given when the response was set.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            UriTemplate = "/NotificationConsentResponses/{tenantName}/{tenantEnvironment}/{machineId}?userId={userId}")]
        NotificationConsentResponseType GetNotificationConsentResponse(string tenantName, string tenantEnvironment, string machineId, string userId);

        /// <summary>
        /// authorizedParty travels in the query string, so the path has two segments after the
        /// prefix and stays distinct from the three of the per-machine template above.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = "GET",
            UriTemplate = "/NotificationConsentResponses/{tenantName}/{tenantEnvironment}?authorizedParty={authorizedParty}")]
        List<NotificationConsentResponse> GetNotificationConsentResponses(string authorizedParty, string tenantName, string tenantEnvironment);
    }

    /// <summary>
    /// The values are sent as numbers or names, so reordering or inserting members changes what
    /// stored or sent values mean.
    /// </summary>
    public enum NotificationConsentResponseType
    {
        /// <summary>
        /// Accepted is pinned to zero, so an unset value reads as Accepted.
        /// </summary>
        Accepted = 0,
        Notified,
        Rejected
    }
}
