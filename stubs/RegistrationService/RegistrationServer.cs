// Stand-in for the cloud registration service, which can't be had here: a small HTTP server
// (HttpListener) that answers the plain-XML operations of IDesktopSsoAuthenticationService. It
// keeps, per tenant and in memory, the single sign-on flag and the registered domains (domain name:
// computer name and secret). It cannot check cloud tokens, so it takes any.
namespace Security.Stubs.RegistrationService
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Threading.Tasks;
    using System.Xml;
    using System.Xml.Linq;

    public class RegistrationServer : IDisposable
    {
        private const string ServiceNamespace = "http://tempuri.org/";
        private static readonly XNamespace Registration = "http://schemas.datacontract.org/2004/07/Microsoft.ApplicationProxy.Common.RegistrationCommons.Registration";
        private static readonly XNamespace Arrays = "http://schemas.microsoft.com/2003/10/Serialization/Arrays";

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Tenant> tenants = new Dictionary<string, Tenant>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Starts answering at the given prefix, such as http://127.0.0.1:8089/.
        /// </summary>
        public RegistrationServer(string prefix)
        {
            this.listener.Prefixes.Add(prefix);
            this.listener.Start();
            Task.Run(this.Serve);
        }

        public void Dispose()
        {
            this.listener.Close();
        }

        private async Task Serve()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await this.listener.GetContextAsync();
                }
                catch (Exception) when (!this.listener.IsListening)
                {
                    return;
                }

                this.Answer(context);
            }
        }

        /// <summary>
        /// Takes the tenant from the address's query, the operation from the body's root element
        /// and the request's values by their data-member names.
        /// </summary>
        private void Answer(HttpListenerContext context)
        {
            try
            {
                var tenantId = context.Request.QueryString["tenant"] ?? string.Empty;
                var request = XElement.Load(context.Request.InputStream);
                string Value(string name) => request.Descendants().FirstOrDefault(e => e.Name.LocalName == name)?.Value;
                var operation = request.Name.LocalName;
                object[] result;
                lock (this.tenants)
                {
                    if (!this.tenants.TryGetValue(tenantId, out var tenant))
                    {
                        tenant = this.tenants[tenantId] = new Tenant();
                    }

                    switch (operation)
                    {
                        case "EnableDesktopSso":
                            result = tenant.EnableDesktopSso(XmlConvert.ToBoolean(Value("Enable")), Value("DomainName"), Value("ComputerName"), Value("Secret"));
                            break;
                        case "GetDesktopSsoStatus":
                            result = tenant.GetDesktopSsoStatus();
                            break;
                        case "EnableDesktopSsoFlag":
                            tenant.Enabled = XmlConvert.ToBoolean(Value("Enable"));
                            result = Result(null);
                            break;
                        default:
                            throw new InvalidOperationException("Unknown operation " + operation);
                    }
                }

                var answer = new XElement(
                    XName.Get(operation + "Response", ServiceNamespace),
                    new XElement(XName.Get(operation + "Result", ServiceNamespace), new XAttribute(XNamespace.Xmlns + "a", Registration), result));
                var bytes = new UTF8Encoding(false).GetBytes(answer.ToString(SaveOptions.DisableFormatting));
                context.Response.ContentType = "application/xml; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception exception)
            {
                context.Response.StatusCode = 400;
                context.Response.StatusDescription = exception.Message.Split('\n')[0];
            }

            context.Response.Close();
        }

        /// <summary>
        /// A RequestResult's members, in data-contract order, followed by a derived type's members.
        /// </summary>
        private static object[] Result(string errorMessage, params XElement[] more)
        {
            return new object[]
            {
                errorMessage == null ? null : new XElement(Registration + "ErrorMessage", errorMessage),
                new XElement(Registration + "IsSuccessful", errorMessage == null)
            }.Concat(more).ToArray();
        }

        private class Tenant
        {
            private readonly Dictionary<string, (string ComputerName, string Secret)> domains =
                new Dictionary<string, (string ComputerName, string Secret)>(StringComparer.OrdinalIgnoreCase);

            public bool Enabled { get; set; }

            public object[] EnableDesktopSso(bool enable, string domainName, string computerName, string secret)
            {
                if (string.IsNullOrEmpty(domainName))
                {
                    return Result("The domain name is empty.");
                }

                if (!enable)
                {
                    this.domains.Remove(domainName);
                    return Result(null);
                }

                if (string.IsNullOrEmpty(secret))
                {
                    return Result("The computer account's secret is empty.");
                }

                this.domains[domainName] = (computerName, secret);
                return Result(null);
            }

            public object[] GetDesktopSsoStatus()
            {
                return Result(
                    null,
                    new XElement(Registration + "Domains", new XAttribute(XNamespace.Xmlns + "b", Arrays), this.domains.Keys.Select(d => new XElement(Arrays + "string", d))),
                    new XElement(Registration + "Enable", this.Enabled),
                    new XElement(Registration + "Exists", this.domains.Count > 0));
            }
        }
    }
}
