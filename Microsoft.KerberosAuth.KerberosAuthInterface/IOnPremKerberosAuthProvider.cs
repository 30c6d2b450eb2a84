namespace Microsoft.KerberosAuth.KerberosAuthInterface
{
    using Microsoft.KerberosAuth.KerberosAuthInterface.Models;
    using System.Collections.Generic;

    /// <summary>
    /// Contract for managing the on-premises single sign-on computer account. Every operation takes
    /// the caller's directory credentials through the context.
    /// </summary>
    public interface IOnPremKerberosAuthProvider
    {
        /// <summary>
        /// Gets or sets Computer Account DNs.
        /// </summary>
        IList<string> DefaultComputerAccountSpnList { get; set; }

        /// <summary>
        /// Gets or sets Default Computer Account.
        /// </summary>
        string DefaultComputerAccountName { get; set; }

        /// <summary>
        /// Gets or sets Disable Computer Account Properties.
        /// </summary>
        Dictionary<string, object> DisableComputerAccountProperties { get; set; }

        /// <summary>
        /// Create Computer account.
        /// </summary>
        /// <param name="onPremAuthenticationContext">Authentication Context.</param>
        /// <param name="containerOu">Container Ou.</param>
        /// <returns>returns a desktop sso enablement result.</returns>
        DesktopSsoComputerInfo CreateComputerAccount(OnPremAuthenticationContext onPremAuthenticationContext, string containerOu);

        /// <summary>
        /// Updates the existing computer account.
        /// </summary>
        /// <param name="onPremAuthenticationContext">Authentication Context.</param>
        /// <returns>Desktop computer account.</returns>
        DesktopSsoComputerInfo UpdateComputerAccount(OnPremAuthenticationContext onPremAuthenticationContext);

        /// <summary>
        /// Deletes the existing computer account.
        /// </summary>
        /// <param name="onPremAuthenticationContext">Authentication Context.</param>
        /// <returns>Desktop computer account.</returns>
        DesktopSsoComputerInfo DeleteComputerAccount(OnPremAuthenticationContext onPremAuthenticationContext);

        /// <summary>
        /// Disables the existing computer account.
        /// </summary>
        /// <param name="onPremAuthenticationContext">Authentication Context.</param>
        /// <returns>Desktop computer account.</returns>
        DesktopSsoComputerInfo DisableDesktopSso(OnPremAuthenticationContext onPremAuthenticationContext);

        /// <summary>
        /// Get Computer Account Dns.
        /// </summary>
        /// <param name="onPremAuthenticationContext">Authentication Context.</param>
        /// <returns>List of dn.</returns>
        IList<string> GetDesktopSsoComputerAccountDns(OnPremAuthenticationContext onPremAuthenticationContext);
    }
}
