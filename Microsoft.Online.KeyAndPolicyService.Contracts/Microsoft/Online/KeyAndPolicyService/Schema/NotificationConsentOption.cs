namespace Microsoft.Online.KeyAndPolicyService.Schema
{
    /// <summary>
    /// Whether a tenant has notification consent turned on, as set and read through IPolicyManager.
    /// </summary>
    public enum NotificationConsentOption
    {
        Disabled = 0,
        Enabled
    }
}
