/*
 * Writes log lines to standard output. The leveled methods (error, informational, warning) first
 * format the caller's text with the current culture. `FormatMessage` then prefixes that text with
 * the time, the managed thread id and the level. `Log` writes the result with `Console.WriteLine`,
 * and each method returns the exact text written. `Instance` resolves the process-wide logger
 * lazily from `ProviderRegistry`, so the logger callers receive is whatever that registry maps
 * `ILogger` to.
 */
using System;
using System.Globalization;
using System.Threading;

namespace Microsoft.KerberosAuth.KerberosAuthInterface.Logging
{
    public class ConsoleLogger : ILogger
    {
        /// <summary>
        /// Lock object used only to serialize the first creation of `instance`.
        /// </summary>
        private static volatile object syncLock = new object();
        /// <summary>
        /// Cached logger, assigned at most once under `syncLock`; `volatile` makes the published
        /// reference visible to threads that skip the lock.
        /// </summary>
        private static volatile ILogger instance;

        public static ILogger Instance
        {
            get
            {
                // Double-checked lock: this outer test avoids locking once the logger exists, and
                // the inner test stops a second creation when two threads both pass here first.
                if (instance == null)
                {
                    lock (syncLock)
                    {
                        // The registry is consulted only once; replacing the `ILogger`
                        // registration after this point does not change the logger this property
                        // returns.
                        if (instance == null)
                            instance = ProviderRegistry.Instance.CreateInstance<ILogger>();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Log a message to the console.
        /// </summary>
        /// <param name="messageFormat"></param>
        public string WriteError(string messageFormat)
        {
            // `string.Format` still parses text with no arguments, so a literal brace in
            // `messageFormat` must be written as `{{` or `}}`, and text such as `"{0}"` throws
            // `FormatException`.
            var formattedMessage = FormatMessage(string.Format(CultureInfo.CurrentCulture, messageFormat), "ERROR");
            Log(formattedMessage);
            return formattedMessage;
        }

        /// <summary>
        /// Log an error message.
        /// </summary>
        /// <param name="messageFormat"></param>
        public string WriteError(string messageFormat, params object[] args)
        {
            var formattedMessage = FormatMessage(string.Format(CultureInfo.CurrentCulture, messageFormat, args), "ERROR");
            Log(formattedMessage);
            return formattedMessage;
        }

        /// <summary>
        /// Log an informational message.
        /// </summary>
        /// <param name="messageFormat"></param>
        public string WriteInformational(string messageFormat)
        {
            var formattedMessage = FormatMessage(string.Format(CultureInfo.CurrentCulture, messageFormat), "INFORMATIONAL");
            Log(formattedMessage);
            return formattedMessage;
        }

        /// <summary>
        /// Log an informational message with string format.
        /// </summary>
        /// <param name="messageFormat"></param>
        public string WriteInformational(string messageFormat, params object[] args)
        {
            var formattedMessage = FormatMessage(string.Format(CultureInfo.CurrentCulture, messageFormat, args), "INFORMATIONAL");
            Log(formattedMessage);
            return formattedMessage;
        }

        /// <summary>
        /// Log a warning message with string format.
        /// </summary>
        /// <param name="messageFormat"></param>
        public string WriteWarning(string messageFormat, params object[] args)
        {
            var formattedMessage = FormatMessage(string.Format(CultureInfo.CurrentCulture, messageFormat, args), "WARNING");
            Log(formattedMessage);
            return formattedMessage;
        }

        /// <summary>
        /// Write a raw message with string format.
        /// </summary>
        /// <param name="messageFormat"></param>
        public string Write(string messageFormat, params object[] args)
        {
            // Unlike the leveled methods, no time, thread or level prefix is added.
            var formattedMessage = string.Format(CultureInfo.CurrentCulture, messageFormat, args);
            Log(formattedMessage);
            return formattedMessage;
        }

        /// <summary>
        /// Log an exception message dump.
        /// </summary>
        /// <param name="exception"></param>
        public string TraceException(Exception exception)
        {
            // Concatenation uses `exception.ToString()`, which includes type, message and stack
            // trace; a null exception yields just the prefix.
            var formattedMessage = "Exception Data (Raw): " + exception;
            Log(formattedMessage);
            return formattedMessage;
        }

        /// <summary>
        /// Log a pre-formatted message.
        /// </summary>
        /// <param name="formattedMessage"></param>
        public void Log(string formattedMessage)
        {
            Console.WriteLine(formattedMessage);
        }

        internal static string FormatMessage(string message, string level)
        {
            // Arguments are listed in a different order than shown: time right-aligned in 12
            // columns, thread id right-aligned in 3, level left-aligned in at least 5
            // (`INFORMATIONAL` is not cut). E.g. `[14:03:07.250] [  7] [ERROR] text` when the
            // culture's time separator is ':'.
            return string.Format(
                CultureInfo.CurrentCulture,
                "[{0,12}] [{3,3}] [{1,-5}] {2}",
                DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.CurrentCulture),
                level,
                message,
                Thread.CurrentThread.ManagedThreadId);
        }
    }
}
