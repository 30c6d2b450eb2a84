/*
 * Reads and deletes a tenant's setup package for a given partner and product over HTTP, taking all
 * four keys from path segments.
 */
namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    using System.ServiceModel;
    using System.ServiceModel.Web;

    /// <summary>
    /// KeyAndPolicy Service Tenant Registration Interface
    /// </summary>
    [ServiceContract]
    public interface ITenantRegistrationManager
    {
        [OperationContract]
        [WebGet(
            ResponseFormat = WebMessageFormat.Xml,
            UriTemplate = "/SetupPackage/{partnerName}/{productName}/{tenantName}/{tenantEnvironment}")]
        string GetSetupPackage(string partnerName, string productName, string tenantName, string tenantEnvironment);

        /// <summary>
        /// Shares the exact template of GetSetupPackage, so only the DELETE method routes a request
        /// here.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = "DELETE",
            ResponseFormat = WebMessageFormat.Xml,
            UriTemplate = "/SetupPackage/{partnerName}/{productName}/{tenantName}/{tenantEnvironment}")]
        void DeleteSetupPackage(string partnerName, string productName, string tenantName, string tenantEnvironment);
    }
}
