/*
 * Sends user-data requests through Agent.Answer, each one a JSON Commands list of CommandText with
 * optional Name/Value Parameters. Every answer line starts with "response: " and is parsed as JSON
 * with Status, ErrorRecords and PSObjectsJson, a string that holds a JSON array. The tests cover a
 * piped command, rejected and malformed requests, Import-Module by path and by name, null output,
 * and the UserDataEnabled setting in a config file.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Management.Automation;
using Microsoft.HybridIdentity.AdminAgentLibrary.Response;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Security.Tests
{
    public class UserDataTests
    {
        private const string Request = "adadministration user-data v1 ";

        [Fact]
        public void ConnectorNamesComeBackThroughSelectObject()
        {
            // The two commands run as one pipeline, so Select-Object keeps only each connector's
            // Name.
            var answer = Response(Agent.Answer(
                null,
                Request + "{\"Commands\":[{\"CommandText\":\"Get-ADSyncConnector\"},{\"CommandText\":\"Select-Object\",\"Parameters\":[{\"Name\":\"Property\",\"Value\":\"Name\"}]}]}").Single());

            Assert.Equal((int)ResponseStatus.Success, (int)answer["Status"]);
            // PSObjectsJson is itself JSON text, so it has to be parsed a second time.
            var names = JArray.Parse((string)answer["PSObjectsJson"]).Select(o => (string)o["Name"]);
            Assert.Equal(new[] { "corp.example.com", "example.onmicrosoft.com - cloud" }, names);
        }

        [Fact]
        public void MissingUnsupportedAndMisusedCommandsAnswerTheirStatus()
        {
            // Five requests go in one call, and answers come back in the same order, indexed 0 to
            // 4.
            var answers = Agent.Answer(
                null,
                Request + "{}",
                Request + "{\"Commands\":[{\"CommandText\":\"Get-ADSyncMVObject\"},{\"CommandText\":\"Remove-Item\"}]}",
                Request + "{\"Commands\":[{\"CommandText\":\"Get-ADSyncConnector\",\"Parameters\":[{\"Name\":\"Bogus\",\"Value\":\"x\"}]}]}",
                Request + JsonConvert.SerializeObject(new { Commands = new[] { new { CommandText = "Import-Module", Parameters = new[] { new { Name = "Name", Value = Path.Combine(Agent.Root, "stubs", "PowerShell", "SyncEngine", "SyncEngine.psm1") } } } } }),
                Request + "{\"Commands\":[{\"CommandText\":\"Import-Module\",\"Parameters\":[{\"Name\":\"Name\",\"Value\":\"SyncEngine\"}]}]}").Select(Response).ToList();

            Assert.Equal((int)ResponseStatus.Failure, (int)answers[0]["Status"]);
            Assert.Equal("Commands missing in the request", (string)answers[0]["ErrorRecords"][0]["ErrorDetails"]["Message"]);
            // A single unsupported command makes the whole request NotSupported, even though
            // Get-ADSyncMVObject comes before it.
            Assert.Equal((int)ResponseStatus.NotSupported, (int)answers[1]["Status"]);
            Assert.Equal("Command Remove-Item is not supported", (string)answers[1]["ErrorRecords"][0]["ErrorDetails"]["Message"]);
            Assert.Equal((int)ResponseStatus.Failure, (int)answers[2]["Status"]);
            // An unknown parameter fails at run time, and the exception message names the
            // parameter.
            Assert.Contains("'Bogus'", (string)answers[2]["ErrorRecords"][0]["Exception"]["Message"]);
            // Import-Module given a full file path is refused, while the same cmdlet given the
            // bare module name succeeds at index 4.
            Assert.Equal("Command Import-Module is not supported", (string)answers[3]["ErrorRecords"][0]["ErrorDetails"]["Message"]);
            Assert.Equal((int)ResponseStatus.Success, (int)answers[4]["Status"]);
        }

        [Fact]
        public void NullOutputIsWrittenBesideTheOthers()
        {
            var response = new UserDataHandlerResponse(ResponseStatus.Success, null, new Collection<PSObject> { null, new PSObject("text") });

            var json = JObject.Parse(JsonConvert.SerializeObject(response));

            // A null output item stays as a null element, in its place beside the others.
            Assert.Equal(new[] { null, "text" }, JArray.Parse((string)json["PSObjectsJson"]).Values<string>());
        }

        [Fact]
        public void DisabledSettingAnswersDisabled()
        {
            var config = Path.GetTempFileName();
            File.WriteAllText(config, "<configuration><appSettings><add key=\"UserDataEnabled\" value=\"false\" /></appSettings></configuration>");

            // The config path is the first argument. With UserDataEnabled set to false, the
            // request answers Disabled.
            var answer = Response(Agent.Answer(config, Request + "{\"Commands\":[{\"CommandText\":\"Get-ADSyncConnector\"}]}").Single());

            Assert.Equal((int)ResponseStatus.Disabled, (int)answer["Status"]);
        }

        private static JObject Response(string line)
        {
            // Every answer must carry the "response: " prefix, and the rest is parsed as JSON.
            Assert.StartsWith("response: ", line);
            return JObject.Parse(line.Substring("response: ".Length));
        }
    }
}
