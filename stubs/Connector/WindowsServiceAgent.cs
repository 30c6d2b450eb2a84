// Stand-in for the connector framework's service base (Microsoft.ApplicationProxy.*): it serves the
// trusted-party handlers registered in the container it is started with. ServiceRunner relays the
// requests to it.
namespace Microsoft.ApplicationProxy.Connector.WindowsService
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.ApplicationProxy.Connector.Diagnostics.Logging;
    using Microsoft.ApplicationProxy.Connector.TrustedPartyScenarioHandlers;
    using Unity;

    public class WindowsServiceAgent
    {
        private readonly List<ITrustedPartyScenarioHandler> handlers = new List<ITrustedPartyScenarioHandler>();
        private IUnityContainer container;

        protected virtual void OnStart(string[] args)
        {
        }

        /// <summary>
        /// Serves every trusted-party handler registered in the container.
        /// </summary>
        protected void OnStart(string[] args, IUnityContainer container)
        {
            this.container = container;
            foreach (var handler in container.ResolveAll<ITrustedPartyScenarioHandler>())
            {
                this.handlers.Add(handler);
                LoggerProvider.Logger.WriteLine("Serving {0}/{1}/{2}", handler.TrustedPartyName, handler.ScenarioName, handler.ScenarioVersion);
            }
        }

        internal void Start(string[] args)
        {
            this.OnStart(args);
        }

        internal Task<string> HandleRequestAsync(string trustedPartyName, string scenarioName, string scenarioVersion, string payload)
        {
            var handler = this.handlers.FirstOrDefault(h => h.TrustedPartyName == trustedPartyName && h.ScenarioName == scenarioName && h.ScenarioVersion == scenarioVersion)
                ?? throw new InvalidOperationException(string.Format("No handler is registered for {0}/{1}/{2}.", trustedPartyName, scenarioName, scenarioVersion));
            return handler.HandleRequestAsync(payload, null);
        }

        internal void Stop()
        {
            this.handlers.Clear();
            this.container?.Dispose();
        }
    }
}
