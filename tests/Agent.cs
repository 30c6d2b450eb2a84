/*
 * Runs the agent project's build output with dotnet exec and returns only the lines it answered.
 * Root is found by walking up from the test output folder to the folder holding Security.slnx, and
 * the agent's output folder is found by mirroring the test's own output path. Answer can first
 * point the agent at another App.config through a copy of its runtimeconfig. It then writes every
 * request line, closes standard input and reads standard output until the agent exits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Runs the built agent as its own process, with the stand-in module folder on PSModulePath as
    /// the README's start command has it.
    /// </summary>
    internal static class Agent
    {
        internal static readonly string Root = FindRoot(AppContext.BaseDirectory);

        /// <summary>
        /// The test's output path below tests is reused under the agent project, so both projects
        /// must be built with the same configuration and framework; for example,
        /// Root/tests/bin/Debug/x/ maps to
        /// Root/Microsoft.HybridIdentity.ManagementAgent/bin/Debug/x/.
        /// </summary>
        private static readonly string OutputFolder = Path.Combine(
            Root, "Microsoft.HybridIdentity.ManagementAgent", Path.GetRelativePath(Path.Combine(Root, "tests"), AppContext.BaseDirectory));

        /// <summary>
        /// Sends the request lines, ends the input and returns the answer lines once the agent has
        /// exited. An App.config file given here takes the place of the agent's own.
        /// </summary>
        public static List<string> Answer(string appConfigFile, params string[] lines)
        {
            // Standard error is redirected too, so that it can be drained below.
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add("exec");
            if (appConfigFile != null)
            {
                // The agent's own runtimeconfig must already hold runtimeOptions.configProperties;
                // the copy differs only in APP_CONFIG_FILE and is written beside the given
                // App.config.
                var runtimeConfig = JObject.Parse(File.ReadAllText(Path.Combine(OutputFolder, "Microsoft.HybridIdentity.ManagementAgent.runtimeconfig.json")));
                runtimeConfig["runtimeOptions"]["configProperties"]["APP_CONFIG_FILE"] = appConfigFile;
                var runtimeConfigFile = appConfigFile + ".runtimeconfig.json";
                File.WriteAllText(runtimeConfigFile, runtimeConfig.ToString());
                // dotnet exec takes its options before the assembly path, so --runtimeconfig is
                // added ahead of the dll.
                start.ArgumentList.Add("--runtimeconfig");
                start.ArgumentList.Add(runtimeConfigFile);
            }

            start.ArgumentList.Add(Path.Combine(OutputFolder, "Microsoft.HybridIdentity.ManagementAgent.dll"));
            start.Environment["PSModulePath"] = Path.Combine(Root, "stubs", "PowerShell");

            using (var agent = Process.Start(start))
            {
                // Reading standard error in the background keeps a full error pipe from stalling
                // the agent while ReadToEnd waits on standard output.
                agent.ErrorDataReceived += (sender, e) => { };
                agent.BeginErrorReadLine();
                foreach (var line in lines)
                {
                    agent.StandardInput.WriteLine(line);
                }

                // Closing standard input is the end-of-input signal that lets the agent finish;
                // ReadToEnd returns only once the agent closes its output.
                agent.StandardInput.Close();
                var output = agent.StandardOutput.ReadToEnd();
                Assert.True(agent.WaitForExit(60000), "the agent did not end with its input");
                // Splitting on \n and trimming \r handles either line ending; any line that starts
                // with neither prefix, such as a banner, is dropped.
                return output.Split('\n')
                    .Select(l => l.TrimEnd('\r'))
                    .Where(l => l.StartsWith("response: ", StringComparison.Ordinal) || l.StartsWith("error: ", StringComparison.Ordinal))
                    .ToList();
            }
        }

        private static string FindRoot(string folder)
        {
            // The trailing separator is trimmed because Path.GetDirectoryName("a/b/") gives "a/b"
            // and would never climb; it gives "a" for "a/b".
            return File.Exists(Path.Combine(folder, "Security.slnx")) ? folder : FindRoot(Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar)));
        }
    }
}
