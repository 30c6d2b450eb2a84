// Stand-in for the connector framework's container bootstrapper (Microsoft.ApplicationProxy.*): it
// registers the framework's shared services that trusted-party handlers are built with, and sets
// Newtonsoft.Json's defaults, which the handlers' own JsonConvert calls use.
namespace Microsoft.ApplicationProxy.Connector.Runtime.Utils
{
    using System.Linq;
    using System.Reflection;
    using Microsoft.ApplicationProxy.Common.Utilities.Serialization;
    using Microsoft.ApplicationProxy.Connector.Utils;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;
    using Unity;
    using Unity.Lifetime;

    public static class ContainerBootstrapper
    {
        public static IUnityContainer BootstrapContainer(IUnityContainer container)
        {
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings { ContractResolver = new ErrorRecordContractResolver() };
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

        /// <summary>
        /// PowerShell 7's error records and exceptions are no longer serializable through their
        /// serialization data, and as plain objects they lead into the live command graph, which
        /// JSON cannot follow. Members of these types are left out: the record's and exception's
        /// invocation, the exception's own error record (a loop) and its target method.
        /// </summary>
        private class ErrorRecordContractResolver : DefaultContractResolver
        {
            private static readonly string[] LeftOut =
            {
                "System.Management.Automation.InvocationInfo",
                "System.Management.Automation.ErrorRecord",
                "System.Reflection.MethodBase"
            };

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Ignored |= LeftOut.Contains(property.PropertyType?.FullName);
                return property;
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
