// Stand-in for the connector framework's service runner and logging (Microsoft.ApplicationProxy.*).
// In place of the cloud relay it reads one request a line from standard input,
//   <trustedPartyName> <scenarioName> <scenarioVersion> <payload>
// and writes one line on standard output, "response: <answer>" or "error: <message>". Its own log
// goes to standard error. At the end of input it stops the service and returns.
namespace Microsoft.ApplicationProxy.Connector.Common.Runners
{
    using System;
    using System.IO;
    using Microsoft.ApplicationProxy.Connector.WindowsService;

    public static class ServiceRunner<TService>
        where TService : WindowsServiceAgent, new()
    {
        public static void Run(string[] args, TextWriter logger)
        {
            var service = new TService();
            logger.WriteLine("Starting {0}", typeof(TService).Name);
            service.Start(args);
            logger.WriteLine("Started; reading requests from standard input, one a line: <trustedPartyName> <scenarioName> <scenarioVersion> <payload>");

            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                var parts = line.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0)
                {
                    continue;
                }

                try
                {
                    if (parts.Length < 3)
                    {
                        throw new FormatException("A request line is <trustedPartyName> <scenarioName> <scenarioVersion> <payload>.");
                    }

                    var answer = service.HandleRequestAsync(parts[0], parts[1], parts[2], parts.Length > 3 ? parts[3] : string.Empty).GetAwaiter().GetResult();
                    Console.WriteLine("response: " + answer);
                }
                catch (Exception exception)
                {
                    logger.WriteLine(exception);
                    Console.WriteLine("error: " + exception.Message.Replace(Environment.NewLine, " "));
                }
            }

            service.Stop();
            logger.WriteLine("End of input; {0} stopped", typeof(TService).Name);
        }
    }
}

namespace Microsoft.ApplicationProxy.Connector.Diagnostics.Logging
{
    using System;
    using System.IO;

    public static class LoggerProvider
    {
        public static TextWriter Logger => Console.Error;
    }
}

namespace Microsoft.ApplicationProxy.Connector.Common.Diagnostics
{
    /// <summary>
    /// Callbacks for failures in the framework's trace setup, which this stand-in does not have.
    /// </summary>
    public interface ITracingHelperLogger
    {
        void WriteEventFailedCreatingCircularTextWriterTraceListener(string exception);

        void WriteEventTraceListenerappSettingsError(string appConfigTraceFilenameKey);

        void WriteEventTraceListenerProgramDataFolderNotFoundError();
    }
}
