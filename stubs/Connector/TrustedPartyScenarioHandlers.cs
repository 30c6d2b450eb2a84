// Stand-in for the connector framework's trusted-party handler contract (Microsoft.ApplicationProxy.*).
namespace Microsoft.ApplicationProxy.Connector.TrustedPartyScenarioHandlers
{
    using System.Threading.Tasks;
    using Microsoft.ApplicationProxy.Common.Utilities.Serialization;
    using Microsoft.ApplicationProxy.Connector.RequestContexts;
    using Microsoft.ApplicationProxy.Connector.Utils;

    /// <summary>
    /// A handler of one scenario of one trusted party, by name and version.
    /// </summary>
    public interface ITrustedPartyScenarioHandler
    {
        string TrustedPartyName { get; }

        string ScenarioName { get; }

        string ScenarioVersion { get; }

        Task<string> HandleRequestAsync(string payload, IConnectorRequestData requestData);
    }

    public abstract class TrustedPartyScenarioHandlerBase<TRequest, TResponse> : ITrustedPartyScenarioHandler
    {
        private readonly ISerializer serializer;

        protected TrustedPartyScenarioHandlerBase(
            string trustedPartyName,
            string scenarioName,
            string scenarioVersion,
            ISerializer serializer,
            IConnectorWebRequestWrapper connectorWebRequestWrapper)
        {
            this.TrustedPartyName = trustedPartyName;
            this.ScenarioName = scenarioName;
            this.ScenarioVersion = scenarioVersion;
            this.serializer = serializer;
        }

        public string TrustedPartyName { get; }

        public string ScenarioName { get; }

        public string ScenarioVersion { get; }

        /// <summary>
        /// Deserializes the payload, handles it and serializes the answer.
        /// </summary>
        public async Task<string> HandleRequestAsync(string payload, IConnectorRequestData requestData)
        {
            var response = await this.HandleRequestInternal(this.serializer.Deserialize<TRequest>(payload), requestData);
            return this.serializer.Serialize(response);
        }

        protected abstract Task<TResponse> HandleRequestInternal(TRequest request, IConnectorRequestData requestData);
    }
}
