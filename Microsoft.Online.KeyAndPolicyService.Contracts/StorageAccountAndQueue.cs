/*
 * Serializable storage account records with their target queue names, plus a parser that splits a
 * Service Bus connection string into its namespace, endpoint and shared access key parts. Parse
 * validates the string, builds a key-to-value dictionary, and then reads three required keys from
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    [DataContract]
    public class StorageAccountAndQueue
    {
        [DataMember]
        public string AccountName { get; set; }
        [DataMember]
        public string ConnectionString { get; set; }
        [DataMember]
        public string TargetQueueName { get; set; }
    }

    /// <summary>
    /// Adds separate event hub and cosmos queue names to the inherited main queue name.
    /// </summary>
    [DataContract]
    public class StorageAccountAndSplitQueues : StorageAccountAndQueue
    {
        [DataMember]
        public string EventHubTargetQueueName { get; set; }

        [DataMember]
        public string CosmosTargetQueueName { get; set; }
    }
    [System.Serializable]
    public class ServiceBusConnectionString
    {
        public string ServiceBusNamespace { get; set; }
        public string ServiceUri { get; set; }
        public string SharedAccessKeyName { get; set; }
        public string SharedAccessKey { get; set; }

        public static ServiceBusConnectionString Parse(string serviceBusConnectionString)
        {
            if (string.IsNullOrEmpty(serviceBusConnectionString))
            {
                throw new System.ArgumentException("serviceBusConnectionString param cannot be null or empty.", "serviceBusConnectionString");
            }

            // The string must begin with the Endpoint pair in the sb scheme, ignoring case, before
            // any splitting is attempted.
            if (!serviceBusConnectionString.StartsWith("Endpoint=sb://", System.StringComparison.OrdinalIgnoreCase))
            {
                throw new System.ArgumentException("Invalid format for the service bus connection string.", "serviceBusConnectionString");
            }

            var properties = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
            // RemoveEmptyEntries lets a trailing ';' or a doubled ";;" pass without producing an
            // empty pair.
            var keyValuePairs = serviceBusConnectionString.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
            keyValuePairs.ForEach(s =>
            {
                // Only the first '=' splits a pair, so a Base64 key ending in '=' stays intact. A
                // segment with no '=' gets -1 here, and Substring then throws
                // ArgumentOutOfRangeException.
                var indexOfEqual = s.IndexOf('=');
                // Keys are matched without regard to case, as the Endpoint check above is, and a
                // repeated key throws from Dictionary.Add.
                properties.Add(s.Substring(0, indexOfEqual), s.Substring(indexOfEqual + 1, s.Length - 1 - indexOfEqual));
            });

            // A missing Endpoint, SharedAccessKeyName or SharedAccessKey entry throws
            // KeyNotFoundException from the indexer.
            var endpointProperty = properties["Endpoint"];
            var startIndex = endpointProperty.IndexOf("sb://", System.StringComparison.OrdinalIgnoreCase) + "sb://".Length;
            var serviceBusNamespace = endpointProperty.Substring(startIndex, endpointProperty.IndexOf('.') - startIndex);

            return new ServiceBusConnectionString
            {
                ServiceBusNamespace = serviceBusNamespace,
                ServiceUri = endpointProperty,
                SharedAccessKeyName = properties["SharedAccessKeyName"],
                SharedAccessKey = properties["SharedAccessKey"]
            };
        }
    }
}
