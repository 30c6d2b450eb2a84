// Stand-in for the connector framework's serializer contract (Microsoft.ApplicationProxy.*), which
// is not to be had here; the framework's JSON implementation is in ContainerBootstrapper.cs.
namespace Microsoft.ApplicationProxy.Common.Utilities.Serialization
{
    public interface ISerializer
    {
        string Serialize<T>(T value);

        T Deserialize<T>(string text);
    }
}
