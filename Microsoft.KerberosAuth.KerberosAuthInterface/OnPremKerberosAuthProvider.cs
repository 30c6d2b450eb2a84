namespace Microsoft.KerberosAuth.KerberosAuthInterface
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security.Principal;
    using Microsoft.KerberosAuth.KerberosAuthInterface.Logging;
    using Microsoft.KerberosAuth.KerberosAuthInterface.Models;
    using Microsoft.KerberosAuth.KerberosAuthInterface.OnPremiseOperations;
    using Microsoft.KerberosAuth.KerberosAuthInterface.Utilities;

    /// <summary>
    /// An implementation of the IOnPremKerberosAuthProvider interface, providing on-prem KerberosAuth functionality.
    /// </summary>
    public class OnPremKerberosAuthProvider : IOnPremKerberosAuthProvider
    {
        /// <summary>
        /// A list of SPNs applied to the default Desktop SSO computer account.
        /// </summary>
        private IList<string> defaultComputerAccountSpnList;

        /// <summary>
        /// A list of properties applied when disabling a Desktop SSO computer account.
        /// </summary>
        private Dictionary<string, object> disableComputerAccountProperties;

        /// <summary>
        /// An empty value is treated as unset. The getter then falls back to
        /// Constants.DefaultComputerAccountName.
        /// </summary>
        private string defaultComputerAccountName;

        /// <summary>
        ///  Gets or sets a list of SPNs applied to the default Desktop SSO computer account
        /// </summary>
        public IList<string> DefaultComputerAccountSpnList
        {
            get
            {
                // Built lazily. A list assigned through the setter replaces all four defaults, and
                // that list is what the queries and new accounts use.
                if (this.defaultComputerAccountSpnList == null)
                {
                    this.defaultComputerAccountSpnList = new List<string>()
                    {
                        Constants.AutoLogonHostSpnPrefix,
                        Constants.AutoLogonRestrictedKrbHostPrefix,
                        Constants.AadgHostSpnPrefix,
                        Constants.AadgRestrictedKrbHostPrefix
                    };
                }

                return this.defaultComputerAccountSpnList;
            }

            set
            {
                this.defaultComputerAccountSpnList = value;
            }
        }

        /// <summary>
        /// Returns the attribute and values associated with the desktop SSO machine account.
        /// </summary>
        /// <param name="computerAccountName">Name of the computer to generate the properties for</param>
        /// <returns>dictionary comprised of the attributes name and its values</returns>
        private Dictionary<string, object> GetDefaultComputerAccountProperties(string computerAccountName)
        {
            Dictionary<string, object> computerAccountProperties = new Dictionary<string, object>();
            // SPNs are written as an array, so the attribute holds one value per SPN.
            computerAccountProperties.Add(Constants.ServicePrincipalName, this.DefaultComputerAccountSpnList.ToArray());
            // A computer account's sAMAccountName carries a trailing '$'. For example
            // "AZUREADSSOACC" becomes "AZUREADSSOACC$".
            computerAccountProperties.Add(Constants.SamAccountName, new object[] { string.Format(CultureInfo.InvariantCulture, Constants.SamAccountNameFormat, computerAccountName) });
            // Writing zero to LockOutTime clears any lockout, so an update also unlocks the
            // account.
            computerAccountProperties.Add(Constants.LockOutTime, 0);
            computerAccountProperties.Add(Constants.UserAccountControl, Constants.AccountNeverExpires);
            return computerAccountProperties;
        }

        /// <summary>
        /// Returns a list of properties applied when disabling a Desktop SSO computer account.
        /// </summary>
        public Dictionary<string, object> DisableComputerAccountProperties
        {
            get
            {
                // Built lazily. By default only userAccountControl is written, so the SPNs and the
                // name stay in place when the account is disabled.
                if (null == this.disableComputerAccountProperties)
                {
                    this.disableComputerAccountProperties = new Dictionary<string, object>()
                    {
                        {Constants.UserAccountControl, Constants.AccountDisabled},
                    };
                }

                return this.disableComputerAccountProperties;
            }

            set
            {
                this.disableComputerAccountProperties = value;
            }
        }

        public string DefaultComputerAccountName
        {
            get
            {
                // The name is checked against the limit before it is used. The default
                // "AZUREADSSOACC" has 13 characters, which is within the limit of 20.
                if (string.IsNullOrEmpty(this.defaultComputerAccountName))
                {
                    if (Constants.DefaultComputerAccountName.Count() > Constants.SamAccountNameCharacterLimit)
                    {
                        throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, "samAccountName length cannot be more than {0}", Constants.SamAccountNameCharacterLimit));
                    }

                    this.defaultComputerAccountName = Constants.DefaultComputerAccountName;
                }

                return this.defaultComputerAccountName;
            }

            set
            {
                // The limit counts the name without the trailing '$'. A null value throws here,
                // because Count() is called on it.
                if (value.Count() > Constants.SamAccountNameCharacterLimit)
                {
                    throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, "samAccountName length cannot be more than {0}", Constants.SamAccountNameCharacterLimit));
                }

                this.defaultComputerAccountName = value;
            }
        }

        /// <summary>
        /// Gets a list of all distinguished names that match our desktop SSO computer account signature.
        /// </summary>
        /// <param name="onPremAuthenticationContext">Onprem authentication context</param>
        /// <returns>Returns a list of all distinguished names that match our desktop SSO computer account signature.</returns>
        public IList<string> GetDesktopSsoComputerAccountDns(OnPremAuthenticationContext onPremAuthenticationContext)
        {
            return this.QueryDesktopSsoComputerAccount(onPremAuthenticationContext);
        }

        /// <summary>
        /// Creates a default AAD SSO computer account and set password.
        /// </summary>
        /// <param name="onPremAuthenticationContext">Onprem authentication context</param>
        /// <param name="containerOu">Optional. The OU to which the computer account will be added. If NULL, the WellKnownContainer OU will be used.</param>
        /// <returns>A DesktopSsoComputerInfo object containing information pertaining to the computer account.</returns>
        public DesktopSsoComputerInfo CreateComputerAccount(OnPremAuthenticationContext onPremAuthenticationContext, string containerOu = null)
        {
            // This guard runs before any directory call. A null context fails immediately with
            // ArgumentNullException.
            this.ValidateOnPremAuthenticationContext(onPremAuthenticationContext);

            var ldapClient = ProviderRegistry.Instance.CreateInstance<ILdapClientProvider>();

            // if an OU is specified, verify its existence. Otherwise, look for the default well-known container
            if (string.IsNullOrEmpty(containerOu))
            {
                // This may return an empty string when no well-known container exists. The create
                // and domain-name steps then receive that empty value.
                containerOu = this.GetDefaultWellKnownContainer(onPremAuthenticationContext);
            }
            else
            {
                ConsoleLogger.Instance.WriteInformational("CreateComputerAccount: Making sure '{0}' exists...", containerOu);
                // A caller-supplied OU must already exist. It is never created here.
                if (!ldapClient.DoesDirectoryEntryExists(containerOu, onPremAuthenticationContext))
                {
                    ConsoleLogger.Instance.WriteError("CreateComputerAccount: '{0}' does not exist.", containerOu);
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "{0} does not exist.", containerOu));
                }
            }

            var domainName = ActiveDirectoryUtilities.GetDomainNameFromDistinguishedName(containerOu);

            // check for presence of computer accounts that use the same SPNs as SSO
            var computerAccounts = ldapClient.GetDesktopSsoComputerAccount(this.DefaultComputerAccountName, this.DefaultComputerAccountSpnList, onPremAuthenticationContext);
            // Any existing account that matches the reserved SPNs or the name blocks creation.
            // Otherwise the same SPNs would sit on two accounts, and later lookups that expect
            // exactly one match would fail.
            if (computerAccounts != null && computerAccounts.Count > 0)
            {
                var reservedSpns = string.Join(",", this.DefaultComputerAccountSpnList);
                var message = string.Format(CultureInfo.CurrentCulture, 
                                            "An existing computer account was detected, which uses either the reserved SPNs ({0}) or display name ({1}) that SSO also uses. "
                                            + "This can happen if you have previously enabled SSO for this forest. "
                                            + "You can use 'Update-AzureADSSOForest' to update the existing computer account, or you can manually remove the existing computer account.",
                                            reservedSpns,
                                            this.DefaultComputerAccountName);

                ConsoleLogger.Instance.WriteError(message);
                throw new InvalidOperationException(message);
            }
            
            ConsoleLogger.Instance.WriteInformational("No conflicts found for the reserved SPNs and computer account display name.");

            var computerAccountProperties = this.GetDefaultComputerAccountProperties(this.DefaultComputerAccountName);

            // The password is generated before the account is created, so the same value is set in
            // the directory and returned to the caller.
            var credentialPassword = this.GeneratePassword();
            try
            {
                ConsoleLogger.Instance.WriteInformational("Creating computer account in {0} ({1})...", containerOu, domainName);
                ldapClient.CreateContainer(containerOu, this.DefaultComputerAccountName, LdapObjectType.Computer, computerAccountProperties, onPremAuthenticationContext);

                // The new account is found again through the SPN query rather than built from the
                // OU and name. This relies on exactly one match existing.
                var credentialDn = this.GetDesktopSsoComputerAccountDn(onPremAuthenticationContext);

                ConsoleLogger.Instance.WriteInformational("Setting password for computer account with DN '{0}'...", credentialDn);
                ldapClient.SetPassword(credentialDn, credentialPassword, onPremAuthenticationContext);

                ConsoleLogger.Instance.WriteInformational("Successfully created computer account with DN '{0}'.", credentialDn);
            }
            catch(Exception ex)
            {
                // roll back by deleting the computer account if any step fails
                ConsoleLogger.Instance.TraceException(ex);
                // Rolls back a half-created account, for example one created without a password.
                // The original exception is rethrown; a delete that fails throws its own instead,
                // once the original has been traced above.
                this.DeleteComputerAccount(onPremAuthenticationContext);
                throw;
            }

            // The plain password is returned so it can be sent to the registration service.
            // Nothing else keeps it.
            return new DesktopSsoComputerInfo(
                this.DefaultComputerAccountName,
                domainName,
                credentialPassword);
        }

        /// <summary>
        /// Tries to get the default WellKnownContainer OU used to store newly created computer accounts.
        /// If the container does not exist, then the method returns an empty string.
        /// </summary>
        /// <param name="onPremAuthenticationContext">Onprem authentication context</param>
        /// <returns>The full DN of the located well known OU</returns>
        public string GetDefaultWellKnownContainer(OnPremAuthenticationContext onPremAuthenticationContext)
        {
            this.ValidateOnPremAuthenticationContext(onPremAuthenticationContext);
            ConsoleLogger.Instance.WriteInformational("GetDefaultWellKnownContainer: Attempting to look up the default well-known container...");

            // Get the WellKnownObjects property from the root domain container i.e. the domain's "naming context"
            var ldapClient = ProviderRegistry.Instance.CreateInstance<ILdapClientProvider>();
            var wellKnownObjects = ldapClient.GetWellKnownContainers(onPremAuthenticationContext);

            foreach (var wellKnownObject in wellKnownObjects)
            {
                // Read more: https://msdn.microsoft.com/en-us/library/ms679026(v=vs.85).aspx#values
                if (!string.IsNullOrEmpty(wellKnownObject) && wellKnownObject.StartsWith(Constants.WellKnownObjectsStringFormat, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Splitting on the prefix leaves only the DN after it. More or fewer than one
                    // piece means the value is malformed.
                    var parsedWellKnownObject = wellKnownObject.Split(new[] { Constants.WellKnownObjectsStringFormat }, StringSplitOptions.RemoveEmptyEntries);

                    if (parsedWellKnownObject.Length != 1)
                    {
                        ConsoleLogger.Instance.WriteWarning("GetDefaultWellKnownContainer: Default well-known container is malformed.");
                        throw new InvalidDataException("well known container format is malformed");
                    }

                    ConsoleLogger.Instance.WriteInformational("GetDefaultWellKnownContainer: Found the default well-known container: {0}", parsedWellKnownObject.Single());
                    return parsedWellKnownObject.Single();
                }
            }

            ConsoleLogger.Instance.WriteWarning("GetDefaultWellKnownContainer: Could not find the default well-known container.");
            // An empty string, not null, signals that no container was found.
            return string.Empty;
        }

        /// <summary>
        /// Updates the default Desktop SSO on-prem computer account.
        /// This includes updating the SPNs and resetting its password.
        /// </summary>
        /// <param name="onPremAuthenticationContext">Onprem authentication context</param>
        /// <returns>DesktopSsoComputerInfo object containing information pertaining to the updated desktop SSO computer account.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public DesktopSsoComputerInfo UpdateComputerAccount(OnPremAuthenticationContext onPremAuthenticationContext)
        {
            this.ValidateOnPremAuthenticationContext(onPremAuthenticationContext);

            ConsoleLogger.Instance.WriteInformational("UpdateComputerAccount: Locating SSO computer account in {0}...", onPremAuthenticationContext.DomainName);
            // Throws if zero or several accounts match, so an update never touches an ambiguous
            // target.
            var computerDn = this.GetDesktopSsoComputerAccountDn(onPremAuthenticationContext);

            // Get a reference to the existing computer account 
            ConsoleLogger.Instance.WriteInformational("UpdateComputerAccount: Found SSO computer account at {0}. Updating its properties...", computerDn);
            var ldapClient = ProviderRegistry.Instance.CreateInstance<ILdapClientProvider>();
            // Rewrites the SPNs, the name, the lockout and the account flags to the defaults
            // before a new password is set.
            ldapClient.UpdateContainer(computerDn, LdapObjectType.Computer, this.GetDefaultComputerAccountProperties(this.DefaultComputerAccountName), onPremAuthenticationContext);

            // Generate password and set it
            var password = this.GeneratePassword();
            // The password is rotated on every update. The cloud side must receive the returned
            // value, or the two will no longer match.
            ldapClient.SetPassword(computerDn, password, onPremAuthenticationContext);
            ConsoleLogger.Instance.WriteInformational("UpdateComputerAccount: Successfully updated SSO computer account properties.");
            
            return this.CreateDesktopSsoComputerInfo(computerDn, this.DefaultComputerAccountName, password);
        }

        /// <summary>
        /// Disables the SSO computer account.
        /// </summary>
        /// <param name="onPremAuthenticationContext">Onprem authentication context</param>
        /// <returns>DesktopSsoComputerInfo object containing information pertaining to the disabled desktop SSO computer account.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public DesktopSsoComputerInfo DisableDesktopSso(OnPremAuthenticationContext onPremAuthenticationContext)
        {
            this.ValidateOnPremAuthenticationContext(onPremAuthenticationContext);

            ConsoleLogger.Instance.WriteInformational("DisableDesktopSso: Locating SSO computer account in {0}", onPremAuthenticationContext.DomainName);
            var computerDn = this.GetDesktopSsoComputerAccountDn(onPremAuthenticationContext);
            ConsoleLogger.Instance.WriteInformational("DisableDesktopSso: Found SSO computer account at {0}. Disabling account...", computerDn);

            var ldapClient = ProviderRegistry.Instance.CreateInstance<ILdapClientProvider>();
            // Only the account flags change. The account and its SPNs stay, so a later update can
            // re-enable it.
            ldapClient.UpdateContainer(computerDn, LdapObjectType.Computer, this.DisableComputerAccountProperties, onPremAuthenticationContext);
            ConsoleLogger.Instance.WriteInformational("DisableDesktopSso: Successfully disabled SSO computer account properties {0}.", computerDn);
            // No secret is returned for a disabled account.
            return this.CreateDesktopSsoComputerInfo(computerDn, this.DefaultComputerAccountName, string.Empty);
        }

        /// <summary>
        /// Deletes the SSO on-prem computer account.
        /// </summary>
        /// <param name="onPremAuthenticationContext">Onprem authentication context</param>
        /// <returns>DesktopSsoComputerInfo object containing information pertaining to the deleted computer account.</returns>
        public DesktopSsoComputerInfo DeleteComputerAccount(OnPremAuthenticationContext onPremAuthenticationContext)
        {
            this.ValidateOnPremAuthenticationContext(onPremAuthenticationContext);

            var ldapClient = ProviderRegistry.Instance.CreateInstance<ILdapClientProvider>();
            string computerDn = null;

            try
            {
                // Get SSO computer account's distinguished name
                ConsoleLogger.Instance.WriteInformational("DeleteComputerAccount: Locating SSO computer account with name '{0}'...", this.DefaultComputerAccountName);
                // An exception in the lookup lands in the catch below and is reported as not
                // found; one after the account was found, such as a failed delete, is thrown.
                computerDn = this.GetDesktopSsoComputerAccountDn(onPremAuthenticationContext);
                var computerDomainName = ActiveDirectoryUtilities.GetDomainNameFromDistinguishedName(computerDn);

                // Delete the object and return successfully
                ConsoleLogger.Instance.WriteInformational("DeleteComputerAccount: {0} found in {1}. Deleting...", this.DefaultComputerAccountName, computerDomainName);
                ldapClient.DeleteDirectoryEntry(computerDn, onPremAuthenticationContext);
                // The DN is read before the delete, because the entry no longer exists afterwards.
                return this.CreateDesktopSsoComputerInfo(computerDn, this.DefaultComputerAccountName, string.Empty);
            }
            catch when (computerDn == null)
            {
                ConsoleLogger.Instance.WriteWarning("DeleteComputerAccount: Could not find SSO computer account with name '{0}'.", this.DefaultComputerAccountName);
            }

            // return successfully if a computer wasn't to be found
            return new DesktopSsoComputerInfo(
                string.Empty,
                ldapClient.GetFqdnFromDomainName(onPremAuthenticationContext),
                string.Empty);
        }

        /// <summary>
        /// Creates a new DesktopSsoComputerInfo object from a computer's distinguished name, name and password.
        /// </summary>
        /// <param name="computerDn">The distinguished name of the computer</param>
        /// <param name="computerName">The tname of the computer</param>
        /// <param name="secret">The password or secret of the compouter</param>
        /// <returns>The created DesktopSsoComputerInfo object</returns>
        private DesktopSsoComputerInfo CreateDesktopSsoComputerInfo(string computerDn, string computerName, string secret)
        {
            var computerDomainName = ActiveDirectoryUtilities.GetDomainNameFromDistinguishedName(computerDn);
            return new DesktopSsoComputerInfo(
                computerName,
                computerDomainName,
                secret);
        }

        /// <summary>
        /// Generates a random password.
        /// </summary>
        /// <returns>A random password as a string.</returns>
        private string GeneratePassword()
        {
            // A printable string of PasswordLength characters (256 by default).
            return EncryptionManager.GenerateRandomString(
                                                    RandomInclude.Printable,
                                                    Constants.PasswordLength);
        }

        /// <summary>
        /// Validates the on prem authentication context.
        /// </summary>
        /// <param name="onPremAuthenticationContext">The on prem authentication context.</param>
        private void ValidateOnPremAuthenticationContext(OnPremAuthenticationContext onPremAuthenticationContext)
        {
            if (onPremAuthenticationContext == null)
            {
                throw new ArgumentNullException("onPremAuthenticationContext");
            }
        }

        /// <summary>
        /// Runs a query to get all DesktopSSO computer accounts.
        /// </summary>
        /// <param name="onPremAuthenticationContext">The on prem context</param>
        /// <returns>Results of the query as a list of distinguished names.</returns>
        private IList<string> QueryDesktopSsoComputerAccount(OnPremAuthenticationContext onPremAuthenticationContext)
        {
            var ldapClient = ProviderRegistry.Instance.CreateInstance<ILdapClientProvider>();
            return ldapClient.GetDesktopSsoComputerAccount(this.DefaultComputerAccountName, this.DefaultComputerAccountSpnList, onPremAuthenticationContext);
        }

        /// <summary>
        /// Gets the Desktop SSO computer account.
        /// </summary>
        /// <param name="onPremAuthenticationContext">The on prem context</param>
        /// <returns>The DN of the found Desktop SSO computer account</returns>
        private string GetDesktopSsoComputerAccountDn(OnPremAuthenticationContext onPremAuthenticationContext)
        {
            var computerAccounts = this.QueryDesktopSsoComputerAccount(onPremAuthenticationContext);

            // Exactly one matching account is required. Zero means SSO has not been set up, and
            // more than one means the target is ambiguous.
            if (computerAccounts.Count == 0)
            {
                throw new InvalidOperationException("Cannot find computer account with SPNs.");
            }

            if (computerAccounts.Count > 1)
            {
                throw new InvalidOperationException("Found multiple computer objects with SPNs.");
            }

            return computerAccounts.Single();
        }
    }
}
