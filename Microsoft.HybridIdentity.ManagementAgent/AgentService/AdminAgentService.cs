/*
 * Starts the admin agent Windows service by building a Unity container, registering the
 * registration, Kerberos, scenario-handler and password-vault services, and handing it to the base
 * start logic. Registrations finish before that call, so the container is complete when passed on.
 */
using System.Diagnostics;
using Microsoft.ApplicationProxy.Connector.WindowsService;
using Microsoft.ApplicationProxy.Connector.Runtime.Utils;
using Microsoft.ApplicationProxy.Connector.TrustedPartyScenarioHandlers;
using Microsoft.HybridIdentity.AdminAgentLibrary.Handler;
using Microsoft.HybridIdentity.AdminAgentLibrary.PasswordVault;
using Microsoft.KerberosAuth.KerberosAuthInterface;
using Unity;
using Unity.Lifetime;

namespace Microsoft.HybridIdentity.ManagementAgent.AgentService
{
    public class AdminAgentService : WindowsServiceAgent
    {
        public AdminAgentService()
        {
            Trace.TraceInformation("Creating AdminAgentService");
        }

        protected override void OnStart(string[] args)
        {
            Trace.TraceInformation("Registering Container.");
            var container = ContainerBootstrapper.BootstrapContainer(null);

            // ContainerControlledLifetimeManager makes the container create one shared instance
            // per registration and reuse it on every resolve.
            container.RegisterType<IRegistrationServiceProvider, RegistrationServiceProvider>(new ContainerControlledLifetimeManager());
            container.RegisterType<IOnPremKerberosAuthProvider, OnPremKerberosAuthProvider>(new ContainerControlledLifetimeManager());
            // Both handlers share one interface, so each is registered under its class name; an
            // unnamed second registration would replace the first.
            container.RegisterType<ITrustedPartyScenarioHandler, DesktopSsoKeyRolloverScenarioHandler>(typeof(DesktopSsoKeyRolloverScenarioHandler).Name, new ContainerControlledLifetimeManager());
            container.RegisterType<ITrustedPartyScenarioHandler, UserDataHandler>(typeof(UserDataHandler).Name, new ContainerControlledLifetimeManager());
            container.RegisterType<PasswordVaultAdapter, PasswordVaultAdapter>(new ContainerControlledLifetimeManager());
            Trace.TraceInformation("Container registered.");

            base.OnStart(args, container);
        }
    }
}
