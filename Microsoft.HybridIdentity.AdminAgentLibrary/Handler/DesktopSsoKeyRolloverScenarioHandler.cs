namespace Microsoft.HybridIdentity.AdminAgentLibrary.Handler
{
    using System;
    using System.Security;
    using System.Security.Cryptography;
    using System.Threading.Tasks;
    using Microsoft.ApplicationProxy.Common.Utilities.Serialization;
    using Microsoft.ApplicationProxy.Connector.RequestContexts;
    using Microsoft.ApplicationProxy.Connector.TrustedPartyScenarioHandlers;
    using Microsoft.ApplicationProxy.Connector.Utils;
    using Microsoft.HybridIdentity.AdminAgentLibrary.PasswordVault;
    using Microsoft.KerberosAuth.KerberosAuthInterface;
    using Microsoft.KerberosAuth.KerberosAuthInterface.Models;

    /// <summary>
    /// Trusted party handler which handles requests from cloud authentication service,
    /// to triggers a DesktopSsoRollover when the Quick Fix task is run
    /// </summary>
    public class DesktopSsoKeyRolloverScenarioHandler : TrustedPartyScenarioHandlerBase<string, string>
    {
        private PasswordVaultAdapter adapter;

        private IRegistrationServiceProvider registrationServiceProvider;
        
        private IOnPremKerberosAuthProvider onPremKerberosAuthProvider;

        /// <summary>
        /// The trusted party name for admin agent. This name is coordinated with the cloud service handling requests for admin agent.
        /// </summary>
        private const string TrustedPartyName = "admin";

        /// <summary>
        /// The scenario Name
        /// </summary>
        private const string ScenarioName = "dssokeyrollover";

        /// <summary>
        /// The scenario Version
        /// </summary>
        private const string ScenarioVersion = "v1";

        /// <summary>
        /// Initializes a new instance of the <see cref="DesktopSsoKeyRolloverScenarioHandler"/> class.
        /// </summary>
        /// <param name="serializer">Serializer.</param>
        /// <param name="connectorWebRequestWrapper">HTTP client wrapper.</param>
        /// <param name="adapter">Password vault</param>
        /// <param name="registrationServiceProvider">registration service provider</param>
        /// <param name="onPremKerberosAuthProvider">on-prem kerb auth provider</param>
        public DesktopSsoKeyRolloverScenarioHandler(ISerializer serializer, IConnectorWebRequestWrapper connectorWebRequestWrapper, PasswordVaultAdapter adapter, IRegistrationServiceProvider registrationServiceProvider, IOnPremKerberosAuthProvider onPremKerberosAuthProvider) :
            base(TrustedPartyName, ScenarioName, ScenarioVersion, serializer, connectorWebRequestWrapper)
        {
            this.adapter = adapter;

            this.registrationServiceProvider = registrationServiceProvider;
            this.onPremKerberosAuthProvider = onPremKerberosAuthProvider;
        }

        protected override Task<string> HandleRequestInternal(string request, IConnectorRequestData requestData)
        {
            // The request names the on-prem account (DOMAIN\user) whose credential the vault keeps.
            var credential = this.adapter.Read(request);
            var desktopSsoComputerInfo = this.UpdateDesktopSso(credential.UserName, credential.Password);

            var desktopSsoRequest = new DesktopSsoRequest(true, desktopSsoComputerInfo, "");

            this.registrationServiceProvider.EnableDesktopSso(desktopSsoRequest, "");

            return Task.FromResult(desktopSsoComputerInfo.ComputerName);
        }

        private DesktopSsoComputerInfo UpdateDesktopSso(string username, string password)
        {
            SecureString securePassword = new SecureString();
            foreach (char c in password)
            {
                securePassword.AppendChar(c);
            }

            OnPremAuthenticationContext authContext = new OnPremAuthenticationContext(username, securePassword);

            return this.onPremKerberosAuthProvider.UpdateComputerAccount(authContext);
        }
    }
}
