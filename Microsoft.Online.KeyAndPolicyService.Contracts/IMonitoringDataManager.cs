/*
 * WCF REST contract for monitoring storage. It lists storage accounts with their queue names,
 * split into main, event hub and cosmos routes, and it lists, deletes or signs blob containers per
 * tenant and environment. The authorizedParty value is sent in the query or the path.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    [ServiceContract]
    public interface IMonitoringDataManager
    {
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "/storageaccountandqueues?authorizedParty={authorizedParty}")]
        List<StorageAccountAndQueue> GetStorageAccountAndQueues(string authorizedParty);

        /// <summary>
        /// Returns the subtype that adds event hub and cosmos queue names next to the main queue
        /// name.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "/storageaccountandqueues/mainqueue?authorizedParty={authorizedParty}")]
        IEnumerable<StorageAccountAndSplitQueues> GetStorageAccountAndMainQueues(string authorizedParty);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "/storageaccountandqueues/eventhub?authorizedParty={authorizedParty}")]
        IEnumerable<StorageAccountAndQueue> GetStorageAccountAndEventHubQueues(string authorizedParty);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "/storageaccountandqueues/cosmos?authorizedParty={authorizedParty}")]
        IEnumerable<StorageAccountAndQueue> GetStorageAccountAndCosmosQueues(string authorizedParty);

        /// <summary>
        /// Unlike the JSON listings above, this call returns XML. The start and end query strings
        /// must parse as DateTime, or the request fails before the method runs.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Xml, UriTemplate = "/blobcontainers/{authorizedParty}/{tenantName}/{environment}?start={startTimeUtc}&end={endTimeUtc}")]
        List<BlobContainerAccessInfo> GetBlobContainers(string authorizedParty, string tenantName, string environment, DateTime startTimeUtc, DateTime endTimeUtc);

        /// <summary>
        /// Uses DELETE with everything taken from the path, so it removes containers for that
        /// tenant and environment without a time range.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "/blobcontainers/{authorizedParty}/{tenantName}/{environment}")]
        void DeleteBlobContainers(string authorizedParty, string tenantName, string environment);

        /// <summary>
        /// WebInvoke with the GET method acts like WebGet. Here resourceUri is converted from query
        /// text into a Uri, and the key comes back as a single string.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/blobcontainer/{authorizedParty}/{tenantName}/{environment}?resourceUri={resourceUri}")]
        string GetBlobSasKeyForConsumer(string authorizedParty, string tenantName, string environment, Uri resourceUri);
    }
}
