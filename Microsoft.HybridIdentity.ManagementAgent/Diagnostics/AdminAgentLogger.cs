/*
 * Implements the tracing-helper logger interface with empty methods, so trace-listener setup
 * errors reported through it are ignored.
 */
using Microsoft.ApplicationProxy.Connector.Common.Diagnostics;

namespace Microsoft.HybridIdentity.ManagementAgent.Diagnostics
{
    public class AdminAgentLogger : ITracingHelperLogger
    {
        public void WriteEventFailedCreatingCircularTextWriterTraceListener(string exception)
        {
        }

        public void WriteEventTraceListenerappSettingsError(string appConfigTraceFilenameKey)
        {
        }

        public void WriteEventTraceListenerProgramDataFolderNotFoundError()
        {
        }
    }
}
