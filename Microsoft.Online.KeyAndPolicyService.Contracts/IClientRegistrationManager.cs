/*
 * WCF REST contract through which agents register, renew their client certificate, check for
 * updates and reenrollment, and look up their IP address. Every operation returns XML, and the
 * route, query or post parameters are bound from the URI templates.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    [ServiceContract]
    public interface IClientRegistrationManager
    {
        /// <summary>
        /// This template and the one below differ only by the trailing machineId segment, so the
        /// number of path segments decides which operation runs.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Xml, UriTemplate = "/ClientRegistration/{tenantName}/{machineName}")]
        AgentSetupConfiguration NewClientRegistration(string tenantName, string machineName);

        [OperationContract]
        [WebGet(ResponseFormat=WebMessageFormat.Xml, UriTemplate="/ClientRegistration/{tenantName}/{machineName}/{machineId}")]
        AgentSetupConfiguration AddClientRegistration(string tenantName, string machineName, string machineId);

        /// <summary>
        /// The path segment must be requested exactly as spelled here. This call returns a string,
        /// and the method below finishes the renewal by posting the new thumbprint.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Xml, UriTemplate = "/ClientCerficiate/{tenantName}/{machineName}")]
        string StartRenewClientCerficiate(string tenantName, string machineName);

        /// <summary>
        /// This is a POST with both values taken from the path, so no request body parameter is
        /// declared.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, UriTemplate = "/ClientCerficiate/{tenantName}/{newCertificateThumbprint}")]
        void CompleteRenewClientCertificate(string tenantName, string newCertificateThumbprint);

        /// <summary>
        /// All four inputs come from query parameters. A parameter missing from the query string
        /// binds as null rather than failing the route match.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Xml, UriTemplate = "/AgentUpdateCheck?tenant={tenantName}&env={environment}&productname={productName}&currentversion={currentVersion}")]
        AgentUpdateInfo CheckForAgentUpdate(string tenantName, string environment, string productName, string currentVersion);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Xml, UriTemplate = "/Agent/ipaddress?tenant={tenantName}&env={environment}")]
        string GetAgentIpAddress(string tenantName, string environment);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Xml, UriTemplate = "/Agent/ReenrollCheck/{tenantName}")]
        ReenrollmentInfo CheckForReenroll(string tenantName);
    }
}
