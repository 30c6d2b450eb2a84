namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    /// <summary>
    /// Proxy deployment type
    /// </summary>
    public enum ProxyDeploymentType
    {
        /// <summary>
        /// None is zero, so an unset value reads as no deployment.
        /// </summary>
        None = 0,
        Try,
        Full
    }

    /// <summary>
    /// Proxy service status.
    /// </summary>
    public enum ProxyServiceStatus
    {
        /// <summary>
        /// None is zero, so an unset status reads as None rather than any lifecycle state.
        /// </summary>
        None = 0,
        Provisioning,
        Provisioned,
        Deprovisioning,
        Deprovisioned,
        Upgrading
    }
}
