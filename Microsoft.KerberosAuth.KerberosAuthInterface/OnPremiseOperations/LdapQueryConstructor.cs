namespace Microsoft.KerberosAuth.KerberosAuthInterface.OnPremiseOperations
{
    using Microsoft.KerberosAuth.KerberosAuthInterface.Logging;
    using Microsoft.KerberosAuth.KerberosAuthInterface.Models;
    using Microsoft.KerberosAuth.KerberosAuthInterface.Utilities;
    using System;
    using System.Collections.Generic;
    using System.DirectoryServices;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Helper class which compose ldap queries to search, create and update ldap objects.
    /// </summary>
    internal class LdapQueryConstructor
    {
        /// <summary>
        /// Private constructor; all members are static, so this type is never instantiated.
        /// </summary>
        private LdapQueryConstructor()
        {
        }

        /// <summary>
        /// Delete the directory entry at a particular dn.
        /// </summary>
        /// <param name="baseDn">dn in the domain to be deleted.</param>
        /// <param name="username">User Principal Name of the user.</param>
        /// <param name="password">Password of the user.</param>
        internal static void DeleteDirectoryEntry(string baseDn, string username, string password)
        {
            // The entry binds with the caller's credentials and Constants.AuthType, which requests
            // signing and secure authentication on every call.
            using (DirectoryEntry directoryEntry = new DirectoryEntry(
                                                                        ConstructLdapPath(baseDn),
                                                                        username,
                                                                        password,
                                                                        Constants.AuthType))
            {
                // this will delete itself and all the child of this node.
                directoryEntry.DeleteTree();
                // DeleteTree acts on the whole subtree rooted at baseDn, so pointing it at a
                // container removes every object beneath it as well.
                directoryEntry.CommitChanges();
            }
        }

        /// <summary>
        /// Composes a Directory Entry.
        /// </summary>
        /// <param name="baseDn">Base DN of the directory entry.</param>
        /// <param name="username">User Principal Name of the user.</param>
        /// <param name="password">Password of the user.</param>
        /// <returns>The directory entry.</returns>
        internal static DirectoryEntry GetDirectoryEntry(
                                    string baseDn,
                                    string username,
                                    string password)
        {
            // The caller owns the returned entry and must dispose it; the helpers in this class
            // wrap it in a using block.
            return new DirectoryEntry(
                                        ConstructLdapPath(baseDn),
                                        username,
                                        password,
                                        Constants.AuthType);
        }

        /// <summary>
        /// Creates a container.
        /// </summary>
        /// <param name="parentDn">Parent dn of the container.</param>
        /// <param name="newChildDn">New child dn of the container.</param>
        /// <param name="objectType">Object Type to be created.</param>
        /// <param name="properties">A list of properties which needs to be populated in the newly created entry.</param>
        /// <param name="username">User Principal Name of the user.</param>
        /// <param name="password">Password of the user.</param>
        internal static void CreateDirectoryEntry(
                                        string parentDn,
                                        string newChildDn,
                                        LdapObjectType objectType,
                                        IDictionary<string, object> properties,
                                        string username,
                                        string password)
        {
            using (var parent = GetDirectoryEntry(parentDn, username, password))
            {
                // The schema class name comes from the enum name, so LdapObjectType members must
                // match directory class names exactly, for example "Computer".
                using (var childDir = parent.Children.Add(newChildDn, objectType.ToString()))
                {
                    // Properties are only staged on the child here; nothing reaches the directory
                    // until CommitChanges, so a failure partway through writes no partial object.
                    foreach (KeyValuePair<string, object> pair in properties)
                    {
                        try
                        {
                            // Assigning Value replaces any existing values of the attribute rather
                            // than appending to them.
                            childDir.Properties[pair.Key].Value = pair.Value;
                        }
                        catch (Exception ex)
                        {
                            // The exception is logged and rethrown with "throw;", which keeps the
                            // original stack trace for the caller.
                            ConsoleLogger.Instance.TraceException(ex);
                            throw;
                        }
                        
                    }

                    // Should throw exception in case it fails.
                    childDir.CommitChanges();
                }
            }
        }

        /// <summary>
        /// Updates a directory entry at childdn with new properties.
        /// </summary>
        /// <param name="childDn">dn of the object which needs to be updated.</param>
        /// <param name="properties">Properties which needs to be updated.</param>
        /// <param name="username">User Principal Name of the user.</param>
        /// <param name="password">Password of the user.</param>
        internal static void UpdateDirectoryEntry(string childDn, IDictionary<string, object> properties, string username, string password)
        {
            using (var child = GetDirectoryEntry(childDn, username, password))
            {
                // Every key is written, including ones whose value is unchanged; all of them are
                // committed together in a single call.
                foreach (KeyValuePair<string, object> pair in properties)
                {
                    child.Properties[pair.Key].Value = pair.Value;
                }

                child.CommitChanges();
            }
        }

        private static string ConstructLdapPath(string dn)
        {
            string fqdn = ActiveDirectoryUtilities.GetDomainNameFromDistinguishedName(dn);

            return string.Format(CultureInfo.InvariantCulture, Constants.LdapQueryPrefix, fqdn, dn);
        }

        /// <summary>
        /// Searches and returns the results of the LDAP query.
        /// </summary>
        /// <param name="ldapSearchFilter">Ldap Search Filter.</param>
        /// <param name="searchScope">Scope of Search.</param>
        /// <param name="baseDn">baseDn.</param>
        /// <param name="username">UserPrincipalName of the visiting user.</param>
        /// <param name="password">Password.</param>
        /// <param name="propertiesToLoad">Properties to be loaded.</param>
        /// <returns>List of dns.</returns>
        internal static Dictionary<string, HashSet<object>> GetSearchResultsUnderBaseDn(
                                            string ldapSearchFilter,
                                            SearchScope searchScope,
                                            string baseDn,
                                            string username,
                                            System.Security.SecureString password,
                                            IList<string> propertiesToLoad)
        {
            // The target host is derived from baseDn itself, so the query is sent to the domain
            // that owns that DN.
            var domainFqdn = ActiveDirectoryUtilities.GetDomainNameFromDistinguishedName(baseDn);
            var returnValue = new Dictionary<string, HashSet<object>>();

            // The password is converted to a plain string for the lifetime of this call, because
            // DirectoryEntry accepts only string credentials.
            using (var directoryEntry = new DirectoryEntry(string.Format(CultureInfo.InvariantCulture, Constants.LdapQueryPrefix, domainFqdn, baseDn), username, password.ToUnsecureString(), Constants.AuthType))
            {
                using (DirectorySearcher searcher = new DirectorySearcher(
                                                                            directoryEntry,
                                                                            ldapSearchFilter,
                                                                            propertiesToLoad.ToArray(),
                                                                            searchScope))
                {
                    // Always set this option else we will miss over all the root domains in the forest
                    // and only get the ones in base fqdn.
                    searcher.ReferralChasing = ReferralChasingOption.All;

                    // FindAll returns results from the base and, through referrals, from other
                    // domains. The values are merged per property, so the output no longer says
                    // which entry a value came from.
                    using (var results = searcher.FindAll())
                    {
                        foreach (var result in results.OfType<SearchResult>())
                        {
                            AddSearchResultToReturnObject(result, propertiesToLoad, ref returnValue);
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Merges one result into the dictionary. Every requested property ends up as a key, even
        /// with no values, so callers can index a key without checking that it exists.
        /// </summary>
        private static void AddSearchResultToReturnObject(SearchResult result, IList<string> propertiesToLoad, ref Dictionary<string, HashSet<object>> dictionary)
        {
            // With no requested properties the dictionary stays empty.
            if (propertiesToLoad == null || propertiesToLoad.Count == 0)
            {
                return;
            }

            foreach (string prop in propertiesToLoad)
            {
                if (result.Properties.Contains(prop) && result.Properties[prop].Count > 0)
                {
                    HashSet<object> existingSet;
                    // HashSet drops values that repeat across results, so two entries sharing a
                    // value contribute it only once.
                    if (!dictionary.ContainsKey(prop))
                    {
                        var newSet = new HashSet<object>();
                        AddToDictionary(newSet, result.Properties[prop]);
                        dictionary.Add(prop, newSet);
                    }
                    else
                    {
                        dictionary.TryGetValue(prop, out existingSet);
                        if (existingSet != null)
                        {
                            AddToDictionary(existingSet, result.Properties[prop]);
                        }
                    }
                }
                else if (!dictionary.ContainsKey(prop))
                {
                    dictionary.Add(prop, new HashSet<object>());
                }
            }
        }

        private static void AddToDictionary(HashSet<object> set, ResultPropertyValueCollection collection)
        {
            foreach (object obj in collection)
            {
                set.Add(obj);
            }
        }
    }
}
