/*
 * Defines HTTP routes for managing proxy cloud services per region and environment, and for
 * reading a tenant's proxy settings, certificates and source IP ranges. Service-level routes sit
 * under /proxy/service, and tenant routes sit under /proxy/{tenantName}/{environment}. Shared
 * lookups use fixed literals such as /proxy/requestqueue, so a literal segment or the segment
 * count separates the paths. Every operation takes authorizedParty from the query string rather
 * than the path, and every read replies in JSON.
 */
namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    /// <summary>
    /// KeyAndPolicy Service Proxy Manager Interface
    /// </summary>
    [ServiceContract]
    public interface IProxyManager
    {
        /// <summary>
        /// Same segment count as UpgradeProxyServices; the final literal, add versus upgrade,
        /// decides which PUT runs.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = "PUT",
            UriTemplate = "/proxy/service/{region}/{environment}/add?authorizedParty={authorizedParty}&version={version}")]
        string AddProxyService(string authorizedParty, string region, string environment, string version);

        /// <summary>
        /// The template variable is {proxyserviceid}; WCF matches variables to parameters
        /// case-insensitively, so it binds to proxyServiceId.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = "DELETE",
            UriTemplate = "/proxy/service/{region}/{proxyserviceid}?authorizedParty={authorizedParty}")]
        void DeleteProxyService(string authorizedParty, string region, string proxyServiceId);

        [OperationContract]
        [WebInvoke(
            Method = "PUT",
            UriTemplate = "/proxy/service/{region}/{proxyserviceid}/status/{status}?authorizedParty={authorizedParty}")]
        void UpdateProxyServiceStatus(string authorizedParty, string region, string proxyServiceId, string status);

        /// <summary>
        /// lastPollDate arrives as the raw path segment string; the contract performs no date
        /// conversion.
        /// </summary>
        [OperationContract]
        [WebInvoke(
         Method = "PUT",
         UriTemplate = "/proxy/service/{region}/{proxyserviceid}/lastpolldate/{lastpolldate}?authorizedParty={authorizedParty}")]
        void UpdateProxyServiceLastPollDateTime(string authorizedParty, string region, string proxyServiceId, string lastPollDate);

        /// <summary>
        /// The C# default for force applies only to direct callers of the interface; over HTTP the
        /// value comes from the force query variable.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = "PUT",
            UriTemplate = "/proxy/service/{region}/{environment}/upgrade?authorizedParty={authorizedParty}&force={force}&version={version}")]
        void UpgradeProxyServices(string authorizedParty, string region, string environment, string version, bool force = false);

        /// <summary>
        /// Adds a proxyServiceId segment to the region-wide upgrade path, so
        /// /proxy/service/r/e/s1/upgrade lands here while /proxy/service/r/e/upgrade matches
        /// UpgradeProxyServices.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = "PUT",
            UriTemplate = "/proxy/service/{region}/{environment}/{proxyServiceId}/upgrade?authorizedParty={authorizedParty}&force={force}&proxyInstanceId={proxyInstanceId}&version={version}")]
        void UpgradeProxyService(string authorizedParty, string region, string environment, string proxyServiceId, string proxyInstanceId, string version, bool force = false);

        /// <summary>
        /// Region and status come from query values here, while GetProxyServicesByRegion below puts
        /// region in the path.
        /// </summary>
        [OperationContract]
        [WebGet(
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/proxy/service/list?authorizedParty={authorizedParty}&region={region}&status={status}")]
        IEnumerable<ProxyCloudServiceInfo> GetProxyServices(string authorizedParty, string region, string status);

        [OperationContract]
        [WebGet(
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/proxy/service/{region}/list?authorizedParty={authorizedParty}&status={status}")]
        IEnumerable<ProxyCloudServiceInfo> GetProxyServicesByRegion(string authorizedParty, string region, string status);

        /// <summary>
        /// The literal proxyinfo segment separates this from isenabled, deviceauthcert and the
        /// other four-segment tenant routes under /proxy/{tenantName}/{environment}.
        /// </summary>
        [OperationContract]
        [WebGet(
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/proxy/{tenantName}/{environment}/proxyinfo?authorizedParty={authorizedParty}")]
        ProxyInfo GetProxyInfo(string authorizedParty, string tenantName, string environment);

        [OperationContract]
        [WebGet(
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/proxy/{tenantName}/{environment}/isenabled?authorizedParty={authorizedParty}")]
        bool IsProxyEnabled(string authorizedParty, string tenantName, string environment);

        /// <summary>
        /// The query key existingHash binds to the parameter hash through the {hash} variable;
        /// GetProxyCaCertificate uses the same mapping.
        /// </summary>
        [OperationContract]
        [WebGet(
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/proxy/rootauthcert?authorizedParty={authorizedParty}&existingHash={hash}")]
        CertificateInfo GetRootAuthenticationCertificate(string authorizedParty, string hash);

        /// <summary>
        /// Unlike the tenant and CA certificate reads, this one returns a list rather than a single
        /// CertificateInfo.
        /// </summary>
        [OperationContract]
        [WebGet(
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/proxy/{tenantName}/{environment}/deviceauthcert?authorizedParty={authorizedParty}")]
        List<CertificateInfo> GetDeviceAuthenticationCertificate(string authorizedParty, string tenantName, string environment);

        [OperationContract]
        [WebGet(
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/proxy/{tenantName}/{environment}/tenantauthcert?authorizedParty={authorizedParty}")]
        CertificateInfo GetTenantAuthenticationCertificate(string authorizedParty, string tenantName, string environment);

        [OperationContract]
        [WebGet(
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/proxy/{tenantName}/{environment}/cacert?authorizedParty={authorizedParty}&existingHash={hash}")]
        CertificateInfo GetProxyCaCertificate(string authorizedParty, string tenantName, string environment, string hash);

        [OperationContract]
        [WebGet(
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/proxy/requestqueue?authorizedParty={authorizedParty}")]
        StorageAccountAndQueue GetProxyControllerRequestQueueInfo(string authorizedParty);

        /// <summary>
        /// As in GetPartnerTenants, paging values bind by name regardless of parameter order, and
        /// pageSize is passed on as a string.
        /// </summary>
        [OperationContract]
        [WebGet(
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/proxy/enabledtenantslist?authorizedParty={authorizedParty}&pageSize={pageSize}&nextPageToken={nextPageToken}")]
        TenantPagedCollection GetProxyTenantPagedCollection(string authorizedParty, string nextPageToken, string pageSize);

        /// <summary>
        /// PUT, GET and DELETE share this sourceips path and are separated by method; the PUT takes
        /// one NamedNetworkIpRanges from the JSON body, while the GET returns a sequence of them.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = "PUT",
            RequestFormat = WebMessageFormat.Json,
            UriTemplate = "/proxy/{tenantName}/{environment}/sourceips?authorizedParty={authorizedParty}")]
        void PutSourceIpRanges(string authorizedParty, string tenantName, string environment, NamedNetworkIpRanges namedNetworkIpRanges);

        /// <summary>
        /// The extra {networkName} segment keeps this DELETE distinct from RemoveSourceIpRanges,
        /// which has no network segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "/proxy/{tenantName}/{environment}/sourceips/{networkName}?authorizedParty={authorizedParty}")]
        void RemoveNamedNetworkSourceIpRanges(string authorizedParty, string tenantName, string environment, string networkName);

        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "/proxy/{tenantName}/{environment}/sourceips?authorizedParty={authorizedParty}")]
        void RemoveSourceIpRanges(string authorizedParty, string tenantName, string environment);

        [OperationContract]
        [WebGet(
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/proxy/{tenantName}/{environment}/sourceips?authorizedParty={authorizedParty}")]
        IEnumerable<NamedNetworkIpRanges> GetSourceIpRanges(string authorizedParty, string tenantName, string environment);

        /// <summary>
        /// The three-segment /proxy/sourceips/{environment} has the same length as
        /// /proxy/service/list; the differing literal second segment keeps them apart.
        /// </summary>
        [OperationContract]
        [WebGet(
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/proxy/sourceips/{environment}?authorizedParty={authorizedParty}")]
        TenantsIpRangesBlobInfo GetSourceIpsBlobUri(string authorizedParty, string environment);
    }
}
