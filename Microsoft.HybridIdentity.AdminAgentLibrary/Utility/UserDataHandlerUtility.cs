namespace Microsoft.HybridIdentity.AdminAgentLibrary.Utility
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Management.Automation.Runspaces;

    /// <summary>
    /// Utility class for user data handling, to be used while handling the user-data scenario response
    /// </summary>
    public class UserDataHandlerUtility
    {
        /// <summary>
        /// List of commands supported
        /// </summary>
        private static List<string> SupportedCommands = new List<string>
        {
            "Get-ADSyncConnector",
            "Get-ADSyncCSObjectLog",
            "Invoke-ADSyncDiagnostics",
            "Search-ADSyncDirectoryObjects",
            "Get-ADSyncCSObject",
            "Get-ADSyncMVObject",
            "Where-Object",
            "Select-Object",
            "Import-Module"
        };

        /// <summary>
        /// Checks if all commands in the request are supported
        /// </summary>
        /// <param name="commands">Commands retrieved from request</param>
        /// <param name="unsupportedCommand">On output, is set to the first unsupported command if it exists</param>
        /// <returns>Returns true if all commands are supported and false if we find a single unsupported command</returns>
        public static bool ValidateCommandsSupported(List<Command> commands, out string unsupportedCommand)
        {
            unsupportedCommand = null;

            if (commands == null)
            {
                return true;
            }

            foreach (Command command in commands)
            {
                bool isMatch = SupportedCommands.Any(s => s.Equals(command.CommandText, StringComparison.OrdinalIgnoreCase));

                // Import-Module is supported only for a module named without a path, which is then
                // found in the folders on PSModulePath.
                if (isMatch && command.CommandText.Equals("Import-Module", StringComparison.OrdinalIgnoreCase))
                {
                    isMatch = command.Parameters.All(p => Convert.ToString(p.Value, CultureInfo.InvariantCulture).IndexOfAny(new[] { '/', '\\', ':' }) < 0);
                }

                if (!isMatch)
                {
                    unsupportedCommand = command.CommandText;
                    return false;
                }
            }

            return true;
        }
    }
    }
