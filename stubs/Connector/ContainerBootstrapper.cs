// Stand-in for the connector framework's container bootstrapper (Microsoft.ApplicationProxy.*): it
// registers the framework's shared services that trusted-party handlers are built with.
namespace Microsoft.ApplicationProxy.Connector.Runtime.Utils
{
    using Microsoft.ApplicationProxy.Common.Utilities.Serialization;
    using Microsoft.ApplicationProxy.Connector.Utils;
    using Newtonsoft.Json;
    using Unity;
    using Unity.Lifetime;

    public static class ContainerBootstrapper
    {
        public static IUnityContainer BootstrapContainer(IUnityContainer container)
        {
            container = container ?? new UnityContainer();
            container.RegisterType<ISerializer, JsonTextSerializer>(new ContainerControlledLifetimeManager());
            container.RegisterType<IConnectorWebRequestWrapper, ConnectorWebRequestWrapper>(new ContainerControlledLifetimeManager());
            return container;
        }

        /// <summary>
        /// JSON through Newtonsoft.Json; a string passes through unchanged both ways.
        /// </summary>
        private class JsonTextSerializer : ISerializer
        {
            public string Serialize<T>(T value)
            {
                return value is string text ? text : JsonConvert.SerializeObject(value);
            }

            public T Deserialize<T>(string text)
            {
                return typeof(T) == typeof(string) ? (T)(object)text : JsonConvert.DeserializeObject<T>(text);
            }
        }

        private class ConnectorWebRequestWrapper : IConnectorWebRequestWrapper
        {
        }
    }
}

namespace Microsoft.ApplicationProxy.Connector.Utils
{
    /// <summary>
    /// The framework's web request wrapper, handed to handlers; nothing here calls a member.
    /// </summary>
    public interface IConnectorWebRequestWrapper
    {
    }
}

namespace Microsoft.ApplicationProxy.Connector.RequestContexts
{
    /// <summary>
    /// The framework's data about the relayed request, handed to handlers; nothing here reads it.
    /// </summary>
    public interface IConnectorRequestData
    {
    }
}
