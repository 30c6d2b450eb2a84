namespace Microsoft.HybridIdentity.AdminAgentLibrary.Response
{
    /// <summary>
    /// Enum to represent response status.
    /// </summary>
    public enum ResponseStatus
    {
        /// <summary>
        /// Default, if status is empty.
        /// </summary>
        None,

        /// <summary>
        /// Request succeeded.
        /// </summary>
        Success,

        /// <summary>
        /// Request not supported.
        /// </summary>
        NotSupported,

        /// <summary>
        /// Request failed.
        /// </summary>
        Failure,

        /// <summary>
        /// Request to exercise the disabled user-data scenario
        /// </summary>
        Disabled
    }
}
