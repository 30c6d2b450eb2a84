namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    /// <summary>
    /// Enum for event hub access. Publish, consume, or both
    /// </summary>
    public enum EventHubAccessMode
    {
        /// <summary>
        /// The numeric values can be persisted, so keep existing ones unchanged.
        /// </summary>
        Consumer = 0,
        Publisher = 1,
        Everything = 2
    }
}
