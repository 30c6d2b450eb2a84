using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.DirectoryServices;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.KerberosAuth.KerberosAuthInterface.Logging;
using Microsoft.KerberosAuth.KerberosAuthInterface.Models;
using Microsoft.KerberosAuth.KerberosAuthInterface.Utilities;
using System;
using System.DirectoryServices.ActiveDirectory;

namespace Microsoft.KerberosAuth.KerberosAuthInterface.OnPremiseOperations
{
    /// <summary>
    /// Provides implementation for interacting with the Directory.
    /// </summary>
    public class LdapClientProvider : ILdapClientProvider
    {
        /// <summary>
        /// Checks if the specified directory entry already exists.
        /// </summary>
        /// <param name="dn">Distinguished name of the entry to check for existence.</param>
        /// <param name="onPremAuthenticationContext">On-Prem auth credentials.</param>
        /// <returns>True if the directory entry exists, false otherwise.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public bool DoesDirectoryEntryExists(string dn, OnPremAuthenticationContext onPremAuthenticationContext)
        {
            ValidateOnPremAuthenticationContext(onPremAuthenticationContext);

            using (var entry = LdapQueryConstructor.GetDirectoryEntry(
                dn,
                onPremAuthenticationContext.Username,
                onPremAuthenticationContext.Password.ToUnsecureString()))
            {
                try
                {
                    // Reading NativeObject makes the entry bind to the directory. A missing object
                    // or a failed bind throws and is reported as not existing.
                    if (entry == null || entry.NativeObject == null)
                    {
                        return false;
                    }
                }
                catch
                {
                    // Checking the nativeObject will throw if the object doesn't
                    // exist. This is probably because the underlying LDAP API
                    // throws.
                    ConsoleLogger.Instance.WriteError("cannot find dn {0}", dn);
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Deletes the specified directory entry.
        /// </summary>
        /// <param name="dn">Distinguished name of the entry to delete.</param>
        /// <param name="onPremAuthenticationContext">On-Prem auth credentials.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public void DeleteDirectoryEntry(string dn, OnPremAuthenticationContext onPremAuthenticationContext)
        {
            ValidateOnPremAuthenticationContext(onPremAuthenticationContext);

            if (string.IsNullOrEmpty(dn))
            {
                // The exception's parameter name is built from dn itself, so it reads " is empty."
                // with no name in front.
                throw new ArgumentNullException(string.Format(CultureInfo.CurrentCulture, "{0} is empty.", dn));
            }

            LdapQueryConstructor.DeleteDirectoryEntry(dn,
                onPremAuthenticationContext.Username,
                onPremAuthenticationContext.Password.ToUnsecureString());
        }

        /// <summary>
        /// Creates a new directory entry.
        /// </summary>
        /// <param name="parentDn">The parent directory entry count distinguished name.</param>
        /// <param name="childDisplayName">The attribute to be added to the parentDN.</param>
        /// <param name="objectType">Indicator of the type of the object present at dn.</param>
        /// <param name="properties">Properties with which the object is to be created.</param>
        /// <param name="onPremAuthenticationContext">On-Prem auth credentials.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public void CreateContainer(string parentDn, string childDisplayName, LdapObjectType objectType, Dictionary<string, object> properties, OnPremAuthenticationContext onPremAuthenticationContext)
        {
            ValidateOnPremAuthenticationContext(onPremAuthenticationContext);

            LdapQueryConstructor.CreateDirectoryEntry(
            parentDn,
            string.Format(CultureInfo.InvariantCulture, Constants.CnChildPrefix, childDisplayName),
            objectType,
            properties,
            onPremAuthenticationContext.Username,
            onPremAuthenticationContext.Password.ToUnsecureString());
        }

        /// <summary>
        /// Gets well known containers and the computers container information of the current domain.
        /// </summary>
        /// <returns>The array containing wellknown containers of the domain.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public string[] GetWellKnownContainers(OnPremAuthenticationContext onPremAuthenticationContext)
        {
            ValidateOnPremAuthenticationContext(onPremAuthenticationContext);

            // A base-scope search of the domain root reads only the wellKnownObjects attribute.
            Dictionary<string, HashSet<object>> wellKnownContainerAttributes = LdapQueryConstructor.GetSearchResultsUnderBaseDn(Constants.NoFilter, SearchScope.Base, GetDomainDistinguishedName(onPremAuthenticationContext), onPremAuthenticationContext.Username, onPremAuthenticationContext.Password, new List<string> { Constants.WellKnownObjects });

            HashSet<object> wellKnownContainerObjects;
            if (wellKnownContainerAttributes.Count == 0 || !wellKnownContainerAttributes.TryGetValue(Constants.WellKnownObjects, out wellKnownContainerObjects))
            {
                return new string[0];
            }

            // Values that are not strings become null entries in the array rather than being
            // skipped.
            return wellKnownContainerObjects.Select(wellKnownContainer => wellKnownContainer as string).ToArray();
        }

        /// <summary>
        /// Updates the specified container's attributes with the specified properties.
        /// </summary>
        /// <param name="childDn">The distinguished name of the container.</param>
        /// <param name="objectType">Indicator of the type of the object present at childDn.</param>
        /// <param name="properties">The properties and the values to update to the specified container.</param>
        /// <param name="onPremAuthenticationContext">On-Prem auth credentials.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public void UpdateContainer(string childDn, LdapObjectType objectType, Dictionary<string, object> properties, OnPremAuthenticationContext onPremAuthenticationContext)
        {
            ValidateOnPremAuthenticationContext(onPremAuthenticationContext);

            LdapQueryConstructor.UpdateDirectoryEntry(childDn,
                properties,
                onPremAuthenticationContext.Username,
                onPremAuthenticationContext.Password.ToUnsecureString());
        }

        /// <summary>
        /// Sets the password of the service account.
        /// </summary>
        /// <param name="dn">The distinguished name.</param>
        /// <param name="password">The password.</param>
        /// <param name="onPremAuthenticationContext">On-Prem auth credentials.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public void SetPassword(string dn, string password, OnPremAuthenticationContext onPremAuthenticationContext)
        {
            ValidateOnPremAuthenticationContext(onPremAuthenticationContext);

            using (var ldapObject = LdapQueryConstructor.GetDirectoryEntry(dn, 
                onPremAuthenticationContext.Username,
                onPremAuthenticationContext.Password.ToUnsecureString()))
            {
                // The password is set through the directory object's SetPassword method and
                // committed right away; the string is passed as it is.
                ldapObject.Invoke(Constants.Password, new object[] { password });
                ldapObject.CommitChanges();
            }
        }

        /// <summary>
        /// Gets the distinguished names of the computer object which can highjack a ksetup computer object.
        /// </summary>
        /// <param name="samAccountName">The sam account name.</param>
        /// <param name="spns">The service principal names.</param>
        /// <param name="onPremAuthenticationContext">On-Prem auth credentials.</param>
        /// <returns>The distinguished names of the computer objects which can highjack a ksetup computer object.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public IList<string> GetDesktopSsoComputerAccount(string samAccountName, IList<string> spns, OnPremAuthenticationContext onPremAuthenticationContext)
        {
            ValidateOnPremAuthenticationContext(onPremAuthenticationContext);

            // Query 1: spn query with 2 spns.
            List<string> mappingOfSpnQueries = spns.Select(spn => string.Format(CultureInfo.InvariantCulture, Constants.ServicePrincipalNameFilter, EscapeLdapFilterValue(spn))).ToList();
            string ldapFilter = string.Join(string.Empty, mappingOfSpnQueries);

            // Query 2: sAMAccountName query.
            string computerName = string.Format(CultureInfo.InvariantCulture, Constants.SamAccountNameFormat, samAccountName);
            string samAccountNameQuery = string.Format(CultureInfo.InvariantCulture, Constants.SamLdapFilter, EscapeLdapFilterValue(computerName));

            // Query 1 OR Query 2
            ldapFilter = ldapFilter + samAccountNameQuery;
            // With two SPNs the filter becomes
            // "(|(servicePrincipalName=a)(servicePrincipalName=b)(sAMAccountName=n$))", so any
            // single match is returned.
            ldapFilter = string.Format(CultureInfo.InvariantCulture, Constants.OrOperatorLdapFilters, ldapFilter);

            // Query 3: domain query.
            var distinguishedNames = LdapQueryConstructor.GetSearchResultsUnderBaseDn(ldapFilter, SearchScope.Subtree, GetDomainDistinguishedName(onPremAuthenticationContext), onPremAuthenticationContext.Username, onPremAuthenticationContext.Password, new List<string> { Constants.DistinguishedName });

            // No match yields an empty list. Results that lack distinguishedName values throw
            // below instead.
            if (distinguishedNames.Count == 0)
            {
                return new List<string>();
            }

            HashSet<object> distinguishedNameObjects;
            if (!distinguishedNames.TryGetValue(Constants.DistinguishedName, out distinguishedNameObjects) || distinguishedNameObjects.Count == 0)
            {
                ConsoleLogger.Instance.WriteError("cannot get distinguished names of the objects that have the same properties as desktopSso computer account.");
                throw new InvalidOperationException("cannot get distinguished names of the objects that have the same properties as desktopSso computer account.");
            }

            return distinguishedNameObjects.Select(accountName => accountName as string).ToList();
        }

        /// <summary>
        /// Gets the FQDN from the domainName from user preferences.
        /// </summary>
        /// <returns>The FQDN.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public string GetFqdnFromDomainName(OnPremAuthenticationContext onPremAuthenticationContext)
        {
            ValidateOnPremAuthenticationContext(onPremAuthenticationContext);

            using (var domainObject = Domain.GetDomain(
                new DirectoryContext(
                    DirectoryContextType.Domain,
                    onPremAuthenticationContext.DomainName,
                    onPremAuthenticationContext.Username,
                    onPremAuthenticationContext.Password.ToUnsecureString()
                )))
            {
                return domainObject.Name;
            }
        }

        #region Private functions

        /// <summary>
        /// Binds to the domain to read its root distinguished name. Failures are logged and then
        /// rethrown unchanged.
        /// </summary>
        private string GetDomainDistinguishedName(OnPremAuthenticationContext onPremAuthenticationContext)
        {
            ValidateOnPremAuthenticationContext(onPremAuthenticationContext);

            var domainContext = new DirectoryContext(
                DirectoryContextType.Domain,
                onPremAuthenticationContext.DomainName,
                onPremAuthenticationContext.Username,
                onPremAuthenticationContext.Password.ToUnsecureString()
            );

            try
            {
                using (var domainObject = Domain.GetDomain(domainContext))
                {
                    using (var rootNamingContext = domainObject.GetDirectoryEntry())
                    {
                        // The first value of distinguishedName on the domain root entry, such as
                        // "DC=corp,DC=contoso,DC=com".
                        return (rootNamingContext.Properties[Constants.DistinguishedName][0] as string);
                    }
                }
            }
            catch (ActiveDirectoryObjectNotFoundException adObjectNotFoundException)
            {
                ConsoleLogger.Instance.WriteError("cannot find activeDirectoryObject for {0}. {1}", onPremAuthenticationContext.DomainName, adObjectNotFoundException.Message);
                throw;
            }
            catch (Exception ex)
            {
                ConsoleLogger.Instance.TraceException(ex);
                throw;
            }
        }

        private void ValidateOnPremAuthenticationContext(OnPremAuthenticationContext onPremAuthenticationContext)
        {
            if (onPremAuthenticationContext == null)
            {
                throw new ArgumentNullException("onPremAuthenticationContext");
            }
        }

        private static string EscapeLdapFilterValue(string value)
        {
            // Null or empty values are returned as they are, which makes an empty filter term such
            // as "(sAMAccountName=)".
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            var escaped = new StringBuilder(value.Length);
            foreach (var c in value)
            {
                // These are the RFC 4515 escapes: backslash, '*', parentheses and NUL each become
                // a backslash followed by two hex digits.
                switch (c)
                {
                    case '\\': escaped.Append("\\5c"); break;
                    case '*': escaped.Append("\\2a"); break;
                    case '(': escaped.Append("\\28"); break;
                    case ')': escaped.Append("\\29"); break;
                    case '\0': escaped.Append("\\00"); break;
                    default: escaped.Append(c); break;
                }
            }

            return escaped.ToString();
        }

        #endregion

    }
}
