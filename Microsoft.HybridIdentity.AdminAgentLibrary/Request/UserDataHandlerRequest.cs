namespace Microsoft.HybridIdentity.AdminAgentLibrary.Request
{
    using System.Collections.Generic;
    using System.Management.Automation.Runspaces;
    using System.Runtime.Serialization;

    /// <summary>
    /// Class that represents an wrapper over user data handler request from cloud with all cmdlets to be run within the command feild
    /// </summary>
    [DataContract]
    public class UserDataHandlerRequest
    {
        /// <summary>
        /// Gets the commands to be run
        /// </summary>
        public List<Command> Cmdlets { get; private set; }

        /// <summary>
        /// Gets or sets the internal commands to be run that is needed for deserialization
        /// </summary>
        [DataMember(Name = "Commands")]
        public List<InternalCommand> InternalCommands { get; set; }

        /// <summary>
        /// Converts InternalCommands and InternalParameters to Cmdlets by using Command
        /// </summary>
        /// <param name="context"> Streaming context </param>
        [OnDeserialized]
        private void DeSerializeCommands(StreamingContext context)
        {
            // Only InternalCommands is bound from JSON, through its DataMember name "Commands". If
            // that member is absent, Cmdlets stays null, and the handler reports this as missing
            // commands.
            if (this.InternalCommands == null)
            {
                return;
            }

            // An empty "Commands" array produces an empty list, which the handler also rejects.
            this.Cmdlets = new List<Command>();
            foreach (var internalCommand in this.InternalCommands)
            {
                // The text is used as a command name, not as script text.
                var command = new Command(internalCommand.CommandText);

                if (internalCommand.Parameters != null)
                {
                    foreach (var internalParameter in internalCommand.Parameters)
                    {
                        // Parameters are added in request order. A null Parameters list yields a
                        // command with no arguments.
                        command.Parameters.Add(internalParameter.Name, internalParameter.Value);
                    }
                }

                // Commands keep their request order, which decides their order in the pipeline.
                this.Cmdlets.Add(command);
            }
        }

        /// <summary>
        /// Class that represents internal Command (string) and InternalParameters(List of InternalParameter) that correspond to Command and CommandParameters class of 
        /// PS request 
        /// </summary>
        public class InternalCommand
        {
            /// <summary>
            /// Gets or sets the commands to be run
            /// </summary>
            public string CommandText { get; set; }

            /// <summary>
            /// Gets or sets the internal commands params
            /// </summary>
            public List<InternalParameter> Parameters { get; set; }
        }

        /// <summary>
        /// Class that represents internal InternalParameter (string name and object value)
        /// </summary>
        public class InternalParameter
        {
            /// <summary>
            /// Gets or sets the parameter name
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Gets or sets the parameter value
            /// </summary>
            public object Value { get; set; }
        }
    }
}
