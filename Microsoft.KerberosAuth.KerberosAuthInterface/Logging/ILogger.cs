namespace Microsoft.KerberosAuth.KerberosAuthInterface.Logging
{
    using System;

    /// <summary>
    /// Interface for trace logger.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Writes error message.
        /// </summary>
        /// <param name="messageFormat">Error message.</param>
        /// <returns>Complete error message.</returns>
        string WriteError(string messageFormat);

        /// <summary>
        /// Writes error message.
        /// </summary>
        /// <param name="messageFormat">Error message format.</param>
        /// <param name="args">Arguments.</param>
        /// <returns>Complete error message.</returns>
        string WriteError(string messageFormat, params object[] args);

        /// <summary>
        /// Writes informational message.
        /// </summary>
        /// <param name="messageFormat">Info message.</param>
        /// <returns>Complete info message.</returns>
        string WriteInformational(string messageFormat);

        /// <summary>
        /// Writes informational message.
        /// </summary>
        /// <param name="messageFormat">Info message format.</param>
        /// <param name="args">Arguments.</param>
        /// <returns>Complete info message.</returns>
        string WriteInformational(string messageFormat, params object[] args);

        /// <summary>
        /// Writes warning message.
        /// </summary>
        /// <param name="messageFormat">Warning message.</param>
        /// <param name="args">Arguments.</param>
        /// <returns>Complete warning message.</returns>
        string WriteWarning(string messageFormat, params object[] args);

        /// <summary>
        /// Writes verbose messages.
        /// </summary>
        /// <param name="messageFormat">Warning messages.</param>
        /// <param name="args">Arguments.</param>
        /// <returns>Complete verbose message.</returns>
        string Write(string messageFormat, params object[] args);

        /// <summary>
        /// Log exception.
        /// </summary>
        /// <param name="exception">exception to be logged.</param>
        /// <returns>Complete verbose message.</returns>
        string TraceException(Exception exception);
    }
}
