namespace Microsoft.HybridIdentity.AdminAgentLibrary.Utility
{
    using System;
    using System.Management.Automation;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    /// <summary>
    /// Json Converter for PSObject
    /// </summary>
    public class PSObjectJsonConverter : JsonConverter
    {
        /// <summary>
        /// Used to check if PSObjectJsonConverter can convert the given object
        /// </summary>
        /// <param name="objectType">Object type</param>
        /// <returns>true if it can convert otherwise false</returns>
        public override bool CanConvert(Type objectType)
        {
            return typeof(PSObject).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// Define how to write the given value in JSON format
        /// </summary>
        /// <param name="writer">Json writer</param>
        /// <param name="value">Value to be serialized</param>
        /// <param name="serializer">Serializer to be used if required</param>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var psObject = (PSObject)value;

            writer.WriteStartObject();

            var namingStrategy = (serializer.ContractResolver as DefaultContractResolver)?.NamingStrategy ?? new DefaultNamingStrategy();

            foreach (var psPropertyInfo in psObject.Properties)
            {
                if (psPropertyInfo.IsGettable)
                {
                    writer.WritePropertyName(namingStrategy.GetPropertyName(psPropertyInfo.Name, false));
                    serializer.Serialize(writer, psPropertyInfo.Value);
                }
            }

            writer.WriteEndObject();
        }

        /// <summary>
        /// Define how to read JSON format input and map it to appropriate class memebers. Not supporting as
        /// deserialization cannot be done to PSObject
        /// </summary>
        /// <param name="reader">Json reader</param>
        /// <param name="objectType">Cannot be used as we only support deserialization to PSObject which is not possible</param>
        /// <param name="existingValue">Existing value to be populated</param>
        /// <param name="serializer">Serializer to be used if required</param>
        /// <returns>Returns a deserialized object</returns>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException("PSObject cannot be deserialized.");
        }

        /// <summary>
        /// Read will never be used as PSObject cannot be deserialized
        /// </summary>
        public override bool CanRead => false;
    }
}
