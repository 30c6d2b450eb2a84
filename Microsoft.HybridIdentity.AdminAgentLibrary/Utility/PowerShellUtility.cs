/*
 * Runs PowerShell work two ways and returns output objects and error records through out
 * parameters. InvokeCommand chains a list of Command objects into one pipeline in a new runspace.
 * InvokeScript runs script text with string parameters through a PowerShell instance. In both,
 * errorRecords stays null when no error is found. The public InvokeScript creates the PowerShell
 * instance, and the private overload runs and disposes it.
 */
namespace Microsoft.HybridIdentity.AdminAgentLibrary.Utility
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Linq;
    using System.Management.Automation;
    using System.Management.Automation.Runspaces;

    /// <summary>
    /// Powershell utility class.
    /// </summary>
    public class PowerShellUtility
    {
        /// <summary>
        /// Invoke a powershell command.
        /// </summary>
        /// <param name="commands">
        /// Commands given.
        /// </param>
        /// <param name="psObjects">
        /// Powershell objects.
        /// </param>
        /// <param name="errorRecords">
        /// Error records.
        /// </param>
        public static void InvokeCommand(List<Command> commands, out Collection<PSObject> psObjects, out Collection<ErrorRecord> errorRecords)
        {
            // Both outs are set before the null check so they already hold null if the method
            // throws.
            psObjects = null;
            errorRecords = null;
            if (commands == null)
            {
                throw new ArgumentNullException(nameof(commands));
            }

            // Each call gets its own runspace, so nothing imported or set by one request carries
            // over to the next. The using blocks close the pipeline and runspace even when
            // invocation fails.
            using (var runSpace = RunspaceFactory.CreateRunspace())
            {
                runSpace.Open();
                using (var pipeLine = runSpace.CreatePipeline())
                {
                    // Commands added in list order form one pipeline, where each command receives
                    // the previous one's output, as when Select-Object follows
                    // Get-ADSyncConnector.
                    foreach (var command in commands)
                    {
                        pipeLine.Commands.Add(command);
                    }

                    try
                    {
                        // A terminating failure becomes a NotSpecified error record instead of
                        // propagating, and psObjects then stays null.
                        psObjects = pipeLine.Invoke();
                    }
                    catch (Exception e)
                    {
                        if (errorRecords == null)
                        {
                            errorRecords = new Collection<ErrorRecord>();
                        }

                        var errorRecord = new ErrorRecord(e, null, ErrorCategory.NotSpecified, null);
                        errorRecords.Add(errorRecord);
                    }

                    // Non-terminating errors written by the commands are read from the pipeline's
                    // error stream after invocation and appended after any exception record. Only
                    // items wrapping an ErrorRecord are kept; anything else read from the stream
                    // is skipped.
                    if (pipeLine.Error.Count > 0)
                    {
                        while (!pipeLine.Error.EndOfPipeline)
                        {
                            var errorRecord = (PSObject)pipeLine.Error.Read();
                            if (errorRecord.BaseObject is ErrorRecord)
                            {
                                if (errorRecords == null)
                                {
                                    errorRecords = new Collection<ErrorRecord>();
                                }

                                errorRecords.Add((ErrorRecord)errorRecord.BaseObject);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Invoke a powershell script.
        /// </summary>
        /// <param name="script">
        /// Script given.
        /// </param>
        /// <param name="parameters">
        /// Parameters given.
        /// </param>
        /// <param name="psObjects">
        /// Powershell objects.
        /// </param>
        /// <param name="errorRecords">
        /// Error records.
        /// </param>
        public static void InvokeScript(string script, Dictionary<string, string> parameters, out Collection<PSObject> psObjects, out Collection<ErrorRecord> errorRecords)
        {
            PowerShellUtility.InvokeScript(PowerShell.Create(), script, parameters, out psObjects, out errorRecords);
        }

        /// <summary>
        /// Invoke a powershell script
        /// </summary>
        /// <param name="powerShell">
        /// PowerShell interface.
        /// </param>
        /// <param name="script">
        /// Script given.
        /// </param>
        /// <param name="parameters">
        /// Paramters for script.
        /// </param>
        /// <param name="psObjects">
        /// Powershell objects.
        /// </param>
        /// <param name="errorRecords">
        /// Error records.
        /// </param>
        private static void InvokeScript(PowerShell powerShell, string script, Dictionary<string, string> parameters, out Collection<PSObject> psObjects, out Collection<ErrorRecord> errorRecords)
        {
            psObjects = null;
            errorRecords = null;

            // C# allows using on a null reference, so the null check inside still runs and throws
            // ArgumentNullException.
            using (powerShell)
            {
                if (powerShell == null)
                {
                    throw new ArgumentNullException(nameof(powerShell));
                }

                // An empty script is rejected with the same exception type as a null one.
                if (string.IsNullOrEmpty(script))
                {
                    throw new ArgumentNullException(nameof(script));
                }

                powerShell.AddScript(script);

                // An empty dictionary is treated like null, and no parameters are added.
                if (parameters != null && parameters.Any())
                {
                    powerShell.AddParameters(parameters);
                }

                // Clearing the streams first makes the error check below reflect only this run.
                // Unlike InvokeCommand, exceptions thrown by Invoke are not caught here and reach
                // the caller.
                powerShell.Streams.ClearStreams();
                psObjects = powerShell.Invoke();

                // errorRecords is created only when the error stream holds records, and then it
                // gets every record in stream order.
                if (powerShell.Streams.Error.Any())
                {
                    errorRecords = new Collection<ErrorRecord>();
                    foreach (var errorRecord in powerShell.Streams.Error)
                    {
                        errorRecords.Add(errorRecord);
                    }
                }
            }
        }
    }
    }
