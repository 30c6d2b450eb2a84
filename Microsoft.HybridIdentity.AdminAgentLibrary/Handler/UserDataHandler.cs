namespace Microsoft.HybridIdentity.AdminAgentLibrary.Handler
{
    using System;
    using System.Collections.ObjectModel;
    using System.Configuration;
    using System.Management.Automation;
    using System.Threading.Tasks;
    using Microsoft.ApplicationProxy.Common.Utilities.Serialization;
    using Microsoft.ApplicationProxy.Connector.RequestContexts;
    using Microsoft.ApplicationProxy.Connector.TrustedPartyScenarioHandlers;
    using Microsoft.ApplicationProxy.Connector.Utils;
    using Microsoft.HybridIdentity.AdminAgentLibrary.Request;
    using Microsoft.HybridIdentity.AdminAgentLibrary.Response;
    using Microsoft.HybridIdentity.AdminAgentLibrary.Utility;
    using Newtonsoft.Json;

    /// <summary>
    /// Handles user-data request sent by cloud handler
    /// </summary>
    public class UserDataHandler : TrustedPartyScenarioHandlerBase<string, string>
    {
        /// <summary>
        /// The trusted party name for admin agent. This name is coordinated with the cloud service handling requests for admin agent.
        /// </summary>
        private const string TrustedPartyName = "adadministration";

        /// <summary>
        /// The scenario Name
        /// </summary>
        private const string ScenarioName = "user-data";

        /// <summary>
        /// The scenario Version
        /// </summary>
        private const string ScenarioVersion = "v1";

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDataHandler"/> class.
        /// </summary>
        /// <param name="serializer">The serializer to use for handler serializing and deserializing.</param>
        /// <param name="connectorWebRequestWrapper">The connector web request wrapper.</param>
        public UserDataHandler(
            ISerializer serializer,
            IConnectorWebRequestWrapper connectorWebRequestWrapper)
            : base(TrustedPartyName, ScenarioName, ScenarioVersion, serializer, connectorWebRequestWrapper)
        {
        }

        /// <summary>
        /// Handles unser data request by executing powershell commands and returning the powershell response objects in json string
        /// </summary>
        /// <param name="requestJson">request string</param>
        /// <param name="requestData">request data.</param>
        /// <returns>Json string</returns>
        protected override Task<string> HandleRequestInternal(string requestJson, IConnectorRequestData requestData)
        {
            // Every branch below overwrites this, so None never reaches the response.
            ResponseStatus status = ResponseStatus.None;

            Collection<PSObject> psObjects = null;

            Collection<ErrorRecord> errorRecords = null;

            // Gets the value of UserDataEnabled from App.config.
            // If disabled, responds with the disabled status
            var userDataEnabledValue = ConfigurationManager.AppSettings.Get("UserDataEnabled") ?? string.Empty;

            // Gets the commands from the request 
            var commands = JsonConvert.DeserializeObject<UserDataHandlerRequest>(requestJson)?.Cmdlets;

            // Only an explicit "false" disables the scenario; a missing, empty or unparsable
            // setting leaves it enabled. This check runs before any command validation, so a
            // disabled agent never inspects or runs the request.
            if (bool.TryParse(userDataEnabledValue, out var userDataEnabled) && userDataEnabled == false) 
            {
                status = ResponseStatus.Disabled;
            }
            else if (commands == null || commands.Count == 0)
            {
                status = ResponseStatus.Failure;

                // This also covers a request body that deserializes to null or has no "Commands"
                // member. No output objects are returned in this case.
                errorRecords = new Collection<ErrorRecord>() { new ErrorRecord(new ArgumentNullException("Commands"), null, ErrorCategory.InvalidArgument, null) { ErrorDetails = new ErrorDetails("Commands missing in the request") } };
            }
            else if (!UserDataHandlerUtility.ValidateCommandsSupported(commands, out string command))
            {
                // The out value names the command that the utility rejected.
                status = ResponseStatus.NotSupported;
                string errorMessage = string.Format("Command {0} is not supported", command);

                errorRecords = new Collection<ErrorRecord>() { new ErrorRecord(new InvalidOperationException(errorMessage), null, ErrorCategory.InvalidOperation, null) { ErrorDetails = new ErrorDetails(errorMessage) } };
            }
            else
            {
                PowerShellUtility.InvokeCommand(commands, out psObjects, out errorRecords);

                // Status depends only on error records, so output gathered before an error is
                // still returned alongside Failure.
                if (errorRecords != null && errorRecords.Count > 0)
                {
                    status = ResponseStatus.Failure;
                }
                else
                {
                    status = ResponseStatus.Success;
                }
            }

            // psObjects is non-null only on the branch that actually ran commands.
            return Task.FromResult(JsonConvert.SerializeObject(new UserDataHandlerResponse(status, errorRecords, psObjects)));
        }
    }
}
