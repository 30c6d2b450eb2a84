/*
 * Offers a single HTTP read of product metrics for one tenant and environment, binding those two
 * from path segments and authorizedParty from the query string, with the reply serialized as JSON.
 */
namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    using System.ServiceModel;
    using System.ServiceModel.Web;

    /// <summary>
    /// KeyAndPolicy Service Tenant Metrics Manager Interface
    /// </summary>
    [ServiceContract]
    public interface ITenantMetricsManager
    {
        [OperationContract]
        [WebGet(
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/metrics/{tenantName}/{environment}/productmetrics?authorizedParty={authorizedParty}")]
        ProductMetricsInfo GetProductMetricsInfo(string authorizedParty, string tenantName, string environment);
    }
}
