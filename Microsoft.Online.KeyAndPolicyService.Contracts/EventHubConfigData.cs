/*
 * Plain settings holder, not a data contract, for a partner's primary and failover regions and a
 * Service Bus connection string.
 */
namespace Microsoft.Online.KeyAndPolicyService.Contracts
{

    public class EventHubConfigData
    {
        public EventHubConfigData()
        {
        }

        public string PartnerId { get; set; }
        public string Region { get; set; }
        public string FailoverRegion { get; set; }
        public string ServiceBusConnectionString { get; set; }
    }
}
