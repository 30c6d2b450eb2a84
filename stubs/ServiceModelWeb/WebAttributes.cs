// Stand-in for .NET Framework's System.ServiceModel.Web attributes, which .NET 10 does not have.
// They only carry the REST mapping that the contract interfaces declare.
namespace System.ServiceModel.Web
{
    /// <summary>
    /// Message format of a REST operation's request or response.
    /// </summary>
    public enum WebMessageFormat
    {
        Xml,
        Json
    }

    /// <summary>
    /// Marks an operation that answers HTTP GET.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class WebGetAttribute : Attribute
    {
        public string UriTemplate { get; set; }

        public WebMessageFormat RequestFormat { get; set; }

        public WebMessageFormat ResponseFormat { get; set; }
    }

    /// <summary>
    /// Marks an operation that answers the given HTTP method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class WebInvokeAttribute : Attribute
    {
        public string Method { get; set; }

        public string UriTemplate { get; set; }

        public WebMessageFormat RequestFormat { get; set; }

        public WebMessageFormat ResponseFormat { get; set; }
    }
}
