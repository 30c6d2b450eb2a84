// Stand-in for .NET Framework's System.ServiceModel.Web.WebChannelFactory<TChannel>, which .NET 10
// does not have. It hands on to the WCF client of System.ServiceModel.Http: plain XML, with no SOAP
// envelope, posted over HTTP to the given address.
namespace System.ServiceModel.Web
{
    using System.ServiceModel.Channels;
    using System.Text;

    public class WebChannelFactory<TChannel> : ChannelFactory<TChannel>
    {
        public WebChannelFactory(Uri remoteAddress)
            : base(
                new CustomBinding(new TextMessageEncodingBindingElement(MessageVersion.None, Encoding.UTF8), new HttpTransportBindingElement()),
                new EndpointAddress(remoteAddress))
        {
        }
    }
}
