/*
 * Adds and removes a named partner's certificates over HTTP, taking the partner and, for removal,
 * the thumbprint from path segments.
 */
namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    using System.ServiceModel;
    using System.ServiceModel.Web;

    /// <summary>
    /// KeyAndPolicy Service Partner Registration Interface
    /// </summary>
    [ServiceContract]
    public interface IPartnerRegistrationManager
    {
        /// <summary>
        /// Only partnerName appears in the template, so with the default bare body style
        /// certRawData is read from the XML request body.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = "POST",
            UriTemplate = "/PartnerRegistration/Add/{partnerName}", 
            RequestFormat = WebMessageFormat.Xml)]
        void AddPartnerCert(string partnerName, string certRawData);

        [OperationContract]
        [WebGet(
            ResponseFormat = WebMessageFormat.Xml, 
            UriTemplate = "/PartnerRegistration/Delete/{partnerName}/{thumbprint}")]
        void DeletePartnerCert(string partnerName, string thumbprint);
    }
}
