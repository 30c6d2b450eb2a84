namespace Microsoft.HybridIdentity.AdminAgentLibrary.Response
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Management.Automation;
    using System.Runtime.Serialization;
    using Microsoft.HybridIdentity.AdminAgentLibrary.Utility;
    using Newtonsoft.Json;

    /// <summary>
    /// Class that represents the resposne for the user data handler request
    /// </summary>
    [DataContract]
    public class UserDataHandlerResponse
    {
        /// <summary>
        /// Gets the status message
        /// </summary>
        [DataMember]
        public ResponseStatus Status { get; private set; }

        /// <summary>
        /// Gets the error records
        /// </summary>
        [DataMember]
        public Collection<ErrorRecord> ErrorRecords { get; private set; }

        /// <summary>
        /// Gets the Powershell response objects
        /// </summary>
        public Collection<PSObject> PSObjects { get; private set; }

        /// <summary>
        /// Gets the serialized Json string of Powershell response objects
        /// </summary>
        [DataMember]
        public string PSObjectsJson { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDataHandlerResponse"/> class
        /// </summary>
        /// <param name="status">Response status</param>
        /// <param name="errorRecords">List of Powershell errors</param>
        /// <param name="psObjects">List of Powershell outputs</param>
        public UserDataHandlerResponse(ResponseStatus status, Collection<ErrorRecord> errorRecords, Collection<PSObject> psObjects)
        {
            this.Status = status;
            this.ErrorRecords = errorRecords;
            this.PSObjects = psObjects;
        }

        /// <summary>
        /// Serializes PowerShell objects.
        /// </summary>
        /// <param name="context">
        /// Streaming context usually passed from default serializer.
        /// </param>
        [OnSerializing]
        private void SerializePSObjects(StreamingContext context)
        {
            this.PSObjectsJson = null;

            if (this.PSObjects == null)
            {
                return;
            }

            // If any object has a non-empty string form, the immediate base objects are serialized directly,
            // otherwise the complex objects are serialized explicitly using a custom converter.
            if (this.PSObjects.Any(p => !string.IsNullOrEmpty(p?.ImmediateBaseObject?.ToString())))
            {
                this.PSObjectsJson = JsonConvert.SerializeObject(
                    this.PSObjects.Select(p => p?.ImmediateBaseObject),
                    new JsonSerializerSettings()
                    {
                        ReferenceLoopHandling = ReferenceLoopHandling.Ignore
                    });
            }
            else
            {
                var settings =
                    new JsonSerializerSettings()
                    {
                        Converters = { new PSObjectJsonConverter() }
                    };
                this.PSObjectsJson = JsonConvert.SerializeObject(this.PSObjects, Formatting.Indented, settings);
            }
        }
    }
}
