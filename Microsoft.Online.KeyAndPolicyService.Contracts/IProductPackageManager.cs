/*
 * Sets, reads and deletes a product's setup package and reads its product info over HTTP, each
 * keyed by authorized party and product name.
 */
namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    using System.ServiceModel;
    using System.ServiceModel.Web;

    /// <summary>
    /// KeyAndPolicy Service Product Package Manager Interface
    /// </summary>
    [ServiceContract]
    public interface IProductPackageManager
    {
        /// <summary>
        /// Uses the singular /setuppackage prefix and takes a version segment, while read and
        /// delete share the plural /setuppackages path.
        /// </summary>
        [OperationContract]
        [WebGet(
            RequestFormat = WebMessageFormat.Xml,
            UriTemplate = "/setuppackage/{authorizedParty}/{productName}/{productVersion}")]
        string AddUpdateSetupPackage(string authorizedParty, string productName, string productVersion);

        [OperationContract]
        [WebGet(
            ResponseFormat = WebMessageFormat.Xml,
            UriTemplate = "/setuppackages/{authorizedParty}/{productName}")]
        string GetSetupPackage(string authorizedParty, string productName);

        /// <summary>
        /// Same path as GetSetupPackage; only the DELETE method separates them.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "/setuppackages/{authorizedParty}/{productName}")]
        void DeleteSetupPackage(string authorizedParty, string productName);

        [OperationContract]
        [WebGet(
            RequestFormat = WebMessageFormat.Xml,
            UriTemplate = "/productinfo/{authorizedParty}/{productName}")]
        ProductInfo GetProductInfo(string authorizedParty, string productName);
    }
}
