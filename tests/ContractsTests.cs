/*
 * Checks the contract types in isolation: Service Bus connection-string parsing and its failures,
 * ToString text that leaves out the storage key, and a DataContractSerializer round trip in which
 * a derived policy type travels through a serializer built for its base type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Microsoft.Online.KeyAndPolicyService.Contracts;
using Xunit;

namespace Security.Tests
{
    public class ContractsTests
    {
        [Fact]
        public void ParseReadsNamespaceEndpointAndKeyWithPadding()
        {
            // The namespace is the first label of the endpoint host, and the key keeps its ==
            // padding, so an equals sign inside a value must survive parsing.
            var parsed = ServiceBusConnectionString.Parse(
                "Endpoint=sb://contoso-bus.servicebus.windows.net/;SharedAccessKeyName=RootKey;SharedAccessKey=a2V5PQ==");

            Assert.Equal("contoso-bus", parsed.ServiceBusNamespace);
            Assert.Equal("sb://contoso-bus.servicebus.windows.net/", parsed.ServiceUri);
            Assert.Equal("RootKey", parsed.SharedAccessKeyName);
            Assert.Equal("a2V5PQ==", parsed.SharedAccessKey);
        }

        [Fact]
        public void ParseRefusesEmptyForeignAndIncompleteStrings()
        {
            // Different failures give different exception types: the empty and the reordered
            // strings give ArgumentException, while the one lacking SharedAccessKey gives
            // KeyNotFoundException.
            Assert.Throws<ArgumentException>(() => ServiceBusConnectionString.Parse(""));
            Assert.Throws<ArgumentException>(() => ServiceBusConnectionString.Parse("SharedAccessKeyName=k;Endpoint=sb://a.b/"));
            Assert.Throws<KeyNotFoundException>(() => ServiceBusConnectionString.Parse("Endpoint=sb://a.b/;SharedAccessKeyName=k"));
        }

        [Fact]
        public void LoggedTextHoldsNoKeyAndTakesMissingConsumerGroups()
        {
            // The ToString text is meant for logs, so it must not contain AuthKey; an
            // EventHubPolicyInfo with no consumer groups must still format and end with an empty
            // list.
            var access = new BlobContainerAccessInfo { BlobEndpoint = "https://blob", AuthKey = "a2V5PQ==", ContainerName = "logs" };

            Assert.DoesNotContain("a2V5PQ==", access.ToString());
            Assert.EndsWith("ConsumerGroups: ", new EventHubPolicyInfo { EventHubName = "hub" }.ToString());
        }

        [Fact]
        public void EventHubPolicyTravelsAsItsKnownBaseType()
        {
            var sent = new PolicyAndEventHubKeyInfo
            {
                CustomerName = "contoso",
                MonitoringDataUploadInfo = new EventHubDataUploadInfo { RequestUri = "https://hub", BlobSasKeyForConsumer = "sas" }
            };
            // The serializer knows only PolicyAndKeyInfo, so reading back a
            // PolicyAndEventHubKeyInfo works only while the base type declares the derived one as
            // known.
            var serializer = new DataContractSerializer(typeof(PolicyAndKeyInfo));
            var stream = new MemoryStream();

            serializer.WriteObject(stream, sent);
            stream.Position = 0;
            var received = Assert.IsType<PolicyAndEventHubKeyInfo>(serializer.ReadObject(stream));

            Assert.Equal("contoso", received.CustomerName);
            Assert.Equal("https://hub", received.MonitoringDataUploadInfo.RequestUri);
            Assert.Equal("sas", received.MonitoringDataUploadInfo.BlobSasKeyForConsumer);
        }
    }
}
