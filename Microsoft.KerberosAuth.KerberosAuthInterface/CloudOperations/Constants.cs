namespace Microsoft.KerberosAuth.KerberosAuthInterface.CloudOperations
{
    using System;

    /// <summary>
    /// This class contain constants needed to interoperate with AAD.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Gets Client application id (called :"connector application) which is trusted by STS team.
        /// </summary>
        public static readonly string ConnectorAppId = "<connector-app-id>";

        /// <summary>
        /// Gets Redirection address of the connector.
        /// </summary>
        public static readonly Uri ConnectorRedirectAddress = new Uri("urn:ietf:wg:oauth:2.0:oob");

        /// <summary>
        /// Gets Authentication mode interactive.
        /// </summary>
        internal const string AuthenticationModeInteractive = "Interactive";
    }
}
