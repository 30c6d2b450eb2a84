/*
 * Defines the HTTP routes for reading and changing a tenant's monitoring policy and keys, verified
 * domain name, notification consent option, whitelist and partner tenant pages. Routes that share
 * a prefix are told apart by segment count or literal segments. Under /MonitoringPolicy, the
 * customer read takes two variables, the authorized-party operations take three, and the event hub
 * read has five segments including literals. The three-variable MonitoringPolicy path carries GET,
 * POST, PUT and DELETE, so the HTTP method alone picks the operation there.
 */
namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using Microsoft.Online.KeyAndPolicyService.Schema;
    using System;

    /// <summary>
    /// KeyAndPolicy Service Policy Interface
    /// </summary>
    [ServiceContract]
    public interface IPolicyManager
    {
        //// GET /MonitoringPolicy/tenant/{tenantName}/environment/{tenantEnvironment}/eventhub
        [WebGet(ResponseFormat = WebMessageFormat.Xml, UriTemplate = "/MonitoringPolicy/tenant/{tenantName}/environment/{tenantEnvironment}/eventhub")]
        [OperationContract]
        PolicyAndEventHubKeyInfo GetEventHubBasedPolicyAndKeyInfo(
            string tenantName,
            string tenantEnvironment);

        /// <summary>
        /// Two path variables here against three for GetMonitoringPolicy, so a GET on
        /// /MonitoringPolicy/a/b lands here and /MonitoringPolicy/a/b/c lands there.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Xml, UriTemplate = "/MonitoringPolicy/{tenantName}/{tenantEnvironment}")]
        PolicyAndKeyInfo GetCustomerMonitoringPolicy(
            string tenantName,
            string tenantEnvironment);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Xml, UriTemplate = "/policyandkeys/{tenantName}/{tenantEnvironment}?authorizedParty={authorizedParty}")]
        PolicyAndKeyInfo GetPolicyAndKeyInfo(
            string authorizedParty,
            string tenantName,
            string tenantEnvironment);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Xml, UriTemplate = "/MonitoringPolicy/{authorizedParty}/{tenantName}/{tenantEnvironment}")]
        Policy GetMonitoringPolicy(string authorizedParty, string tenantName, string tenantEnvironment);

        /// <summary>
        /// newPolicy is the only parameter absent from the template, so it is read from the XML
        /// request body; UpdateCustomerMonitoringPolicy below binds updatedPolicy the same way.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Xml, UriTemplate = "/MonitoringPolicy/{authorizedParty}/{tenantName}/{tenantEnvironment}")]
        void AddCustomerMonitoringPolicy(string authorizedParty, string tenantName, string tenantEnvironment, Policy newPolicy);

        [OperationContract]
        [WebInvoke(Method = "PUT", RequestFormat = WebMessageFormat.Xml, UriTemplate = "/MonitoringPolicy/{authorizedParty}/{tenantName}/{tenantEnvironment}")]
        void UpdateCustomerMonitoringPolicy(string authorizedParty, string tenantName, string tenantEnvironment, Policy updatedPolicy);

        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "/MonitoringPolicy/{authorizedParty}/{tenantName}/{tenantEnvironment}")]
        void DeleteCustomerMonitoringPolicy(string authorizedParty, string tenantName, string tenantEnvironment);

        /// <summary>
        /// The query key is enabled but the bound variable is {enable}; a PUT to
        /// /MonitoringPolicy/p/t/e?enabled=true sets enable to true through the query string
        /// converter.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/MonitoringPolicy/{authorizedParty}/{tenantName}/{tenantEnvironment}?enabled={enable}")]
        void EnableDisableCustomerMonitoringPolicy(string authorizedParty, string tenantName, string tenantEnvironment, bool enable);

        /// <summary>
        /// Template variables bind to parameters by name, not position, so nextPageToken and
        /// pageSize arrive correctly although their order differs from the URI; pageSize stays a
        /// string.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Xml, UriTemplate = "/PartnerTenants/{authorizedParty}?pageSize={pageSize}&nextPageToken={nextPageToken}")]
        TenantPagedCollection GetPartnerTenants(string authorizedParty, string nextPageToken, string pageSize);

        /// <summary>
        /// Unlike the rest of this contract, this reply is serialized as JSON.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "/TenantOwnerInfo/{tenantName}/{tenantEnvironment}?authorizedParty={authorizedParty}")]
        TenantOwnerInfo GetTenantOwnerInfo(string authorizedParty, string tenantName, string tenantEnvironment);

        /// <summary>
        /// The query keys tenant, env and hash differ from the parameter names; binding goes
        /// through the braced variables, so ?tenant=t&amp;env=e&amp;hash=h sets tenantName,
        /// tenantEnvironment and existingHash.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Xml, UriTemplate = "/Whitelist?tenant={tenantName}&env={tenantEnvironment}&hash={existingHash}")]
        WhitelistInfo GetWhitelist(string tenantName, string tenantEnvironment, string existingHash);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "/whitelist/storage?authorizedParty={authorizedParty}")]
        StorageAccountInfo GetTenantsCategorySelectionStorageAccount(string authorizedParty);

        /// <summary>
        /// This two-variable form has no authorizedParty; the three-variable GetVerifiedDomainName
        /// shares the prefix and is chosen by segment count.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Xml, UriTemplate = "/VerifiedDomainName/{tenantName}/{tenantEnvironment}")]
        string GetCustomerVerifiedDomainName(string tenantName, string tenantEnvironment);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Xml, UriTemplate = "/VerifiedDomainName/{authorizedParty}/{tenantName}/{tenantEnvironment}")]
        string GetVerifiedDomainName(string authorizedParty, string tenantName, string tenantEnvironment);

        [OperationContract]
        [WebInvoke(Method = "PUT", RequestFormat = WebMessageFormat.Xml, UriTemplate = "/VerifiedDomainName/{authorizedParty}/{tenantName}/{tenantEnvironment}?domain={domainName}")]
        void AddUpdateVerifiedDomainName(string authorizedParty, string tenantName, string tenantEnvironment, string domainName);

        /// <summary>
        /// The enum value comes from the query string, where the query string converter parses it
        /// by member name.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/NotificationConsentOption/{authorizedParty}/{tenantName}/{tenantEnvironment}?notificationConsentOption={notificationConsentOption}")]
        void SetNotificationConsentOption(
                string authorizedParty,
                string tenantName,
                string tenantEnvironment,
                NotificationConsentOption notificationConsentOption);

        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/NotificationConsentOption/{authorizedParty}/{tenantName}/{tenantEnvironment}")]
        NotificationConsentOption GetNotificationConsentOption(
            string authorizedParty,
            string tenantName,
            string tenantEnvironment);

        /// <summary>
        /// This path starts with /NotificationConsent rather than /NotificationConsentOption, so it
        /// does not collide with the GET above. The nullable result allows true, false or null.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/NotificationConsent/{authorizedParty}/{tenantName}/{tenantEnvironment}")]
        bool? IsNotificationConsentOptionSet(
                string authorizedParty,
                string tenantName,
                string tenantEnvironment);

        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/NotificationConsent/{authorizedParty}/{tenantName}/{tenantEnvironment}")]
        void SetNotificationConsentOptionSetToFalse(
                string authorizedParty,
                string tenantName,
                string tenantEnvironment);
   }
}
