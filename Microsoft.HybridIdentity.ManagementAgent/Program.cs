/*
 * Entry point that traces its start, then passes the command-line arguments and the shared logger
 * to the service runner typed on AdminAgentService.
 */
using System.Diagnostics;
using Microsoft.ApplicationProxy.Connector.Common.Runners;
using Microsoft.ApplicationProxy.Connector.Diagnostics.Logging;
using Microsoft.HybridIdentity.ManagementAgent.AgentService;

namespace Microsoft.HybridIdentity.ManagementAgent
{
    class Program
    {
        static void Main(string[] args)
        {
            Trace.TraceInformation("Main was called");
            ServiceRunner<AdminAgentService>.Run(args, LoggerProvider.Logger);
        }
    }
}
