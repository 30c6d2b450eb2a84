namespace Microsoft.KerberosAuth.KerberosAuthInterface.OnPremiseOperations
{
    using Microsoft.KerberosAuth.KerberosAuthInterface.Models;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Directory operations are performed under the given on-premises credentials; DNs are full
    /// distinguished names inside the context's domain.
    /// </summary>
    public interface ILdapClientProvider
    {
        /// <summary>
        /// Determines whether the directory entry eixsts or not.
        /// </summary>
        /// <param name="dn">Distinguished Name in the domain.</param>
        /// <param name="onPremAuthenticationContext">on premise authentication context.</param>
        /// <returns>Returns true or false.</returns>
        bool DoesDirectoryEntryExists(string dn, OnPremAuthenticationContext onPremAuthenticationContext);

        /// <summary>
        /// Deletes an Ldap entry.
        /// </summary>
        /// <param name="dn">Distinguished Name in the domain in LDAPPath.</param>
        /// <param name="onPremAuthenticationContext">on premise authentication context.</param>
        void DeleteDirectoryEntry(string dn, OnPremAuthenticationContext onPremAuthenticationContext);
        
        /// <summary>
        /// Gets FQDN from DomainName.
        /// </summary>
        /// <param name="onPremAuthenticationContext">on premise authentication context.</param>
        /// <returns>FQDN name.</returns>
        string GetFqdnFromDomainName(OnPremAuthenticationContext onPremAuthenticationContext);

        /// <summary>
        /// Creates Ldap entries.
        /// </summary>
        /// <param name="parentDn">Parent Distinguished Name.</param>
        /// <param name="childDisplayName">Child Display Name.</param>
        /// <param name="objectType">LdapObjectType.</param>
        /// <param name="properties">Attributes to be assigned.</param>
        /// <param name="onPremAuthenticationContext">on premise authentication context.</param>
        void CreateContainer(string parentDn, string childDisplayName, LdapObjectType objectType, Dictionary<string, object> properties, OnPremAuthenticationContext onPremAuthenticationContext);

        /// <summary>
        /// Gets wellknown object from DN.
        /// </summary>
        /// <param name="onPremAuthenticationContext">on premise authentication context.</param>
        /// <returns>list of well known object.</returns>
        string[] GetWellKnownContainers(OnPremAuthenticationContext onPremAuthenticationContext);

        /// <summary>
        /// Updates the dn with following properties.
        /// </summary>
        /// <param name="childDn">Child Dn to be updated.</param>
        /// <param name="objectType">Object Type which needs to be updated.</param>
        /// <param name="properties">Dict of properties which needs to be updated.</param>
        /// <param name="onPremAuthenticationContext">on premise authentication context.</param>
        void UpdateContainer(string childDn, LdapObjectType objectType, Dictionary<string, object> properties, OnPremAuthenticationContext onPremAuthenticationContext);

        /// <summary>
        /// Set's password of the created object.
        /// </summary>
        /// <param name="dn">Dn to set new password on.</param>
        /// <param name="password">Password to be set.</param>
        /// <param name="onPremAuthenticationContext">OnPremAuthenticationContext.</param>
        void SetPassword(string dn, string password, OnPremAuthenticationContext onPremAuthenticationContext);

        /// <summary>
        /// Gets cod desktop sso computer accounts.
        /// </summary>
        /// <param name="samAccountName">Sam accountName of the cod computer account.</param>
        /// <param name="spns">LWA spn dn.</param>
        /// <param name="onPremAuthenticationContext">OnPremAuthenticationContext.</param>
        /// <returns>List of dn.</returns>
        IList<string> GetDesktopSsoComputerAccount(string samAccountName, IList<string> spns, OnPremAuthenticationContext onPremAuthenticationContext);
    }
}
