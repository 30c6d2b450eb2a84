/*
 * Serializable pairing of a certificate name with the certificate's contents as Base64 text.
 */
using System.Runtime.Serialization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    [DataContract]
    public class CertificateData
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ContentsBase64Encoded { get; set; }
    }
}
