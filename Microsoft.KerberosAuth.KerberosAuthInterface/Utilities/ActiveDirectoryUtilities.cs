using System;
using System.Security;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using Microsoft.KerberosAuth.KerberosAuthInterface.Logging;

namespace Microsoft.KerberosAuth.KerberosAuthInterface.Utilities
{
    /// <summary>
    /// Utilities for interacting with Active Directory.
    /// </summary>
    public static class ActiveDirectoryUtilities
    {
        /// <summary>
        /// Determines whether the string is a SamAccountName (downlevel windows name)
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public static bool IsSamAccount(string username)
        {
            if (string.IsNullOrEmpty(username))
                return false;

            // Exactly one backslash with text on both sides passes: "CONTOSO\\bob" passes, while
            // "\\bob" and "a\\b\\c" fail.
            var parts = username.Split(new[] { '\\' });
            return (parts.Length == 2 && parts[0].Length > 0 && parts[1].Length > 0);
        }

        public static bool IsValidSpn(string spn)
        {
            if (string.IsNullOrEmpty(spn))
                return false;

            // Exactly one '/' is allowed, so "HTTP/host" passes and "HTTP/host:80/x" fails.
            var parts = spn.Split(new[] { '/' });
            return (parts.Length == 2 && parts[0].Length > 0 && parts[1].Length > 0);
        }

        /// <summary>
        /// Accepts a full distinguished name and returns the dotted domain name
        /// built from its DC components.
        /// </summary>
        /// <param name="dn"></param>
        /// <returns></returns>
        public static string GetDomainNameFromDistinguishedName(string dn)
        {
            if (string.IsNullOrEmpty(dn) || dn.IndexOf("DC=", StringComparison.OrdinalIgnoreCase) == -1)
            {
                return string.Empty;
            }
            // Everything from the first DC= onward is kept: "CN=x,DC=corp,DC=contoso,DC=com"
            // becomes "..corp,.contoso,.com", then ".corp,.contoso,.com" is trimmed to
            // "corp,.contoso,.com", and removing commas gives "corp.contoso.com". Both the search
            // and the DC= replace are without regard to case.
            return dn.Substring(dn.IndexOf("DC=", StringComparison.OrdinalIgnoreCase)).Replace("DC=", ".", StringComparison.OrdinalIgnoreCase).Trim(new [] { '.' }).Replace(",", string.Empty);
        }

        /// <summary>
        /// Validates the specified credentials.
        /// </summary>
        /// <param name="username">The username to validate against.</param>
        /// <param name="password">The password to validate with.</param>
        /// <returns>True if the credentials are valid; false otherwise.</returns>
        public static bool ValidateCredentials(string username, SecureString password)
        {
            string samAccountName;
            string domainName;
            // Throws FormatException if username is not in domain\\name form, so the catch below
            // never sees that case.
            CrackSamAccountName(username, out samAccountName, out domainName);

            var context = new DirectoryContext(DirectoryContextType.Domain, domainName, username, password.ToUnsecureString());

            try
            {
                // implicitly validate creds
                Domain.GetDomain(context);
                return true;
            }
            catch (Exception ex)
            {
                ConsoleLogger.Instance.WriteError("ValidateCredentials: Failed to get domain of user '{0}': {1}", username, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Removes the leading and ending quotes if any.
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public static string RemoveQuotes(string word)
        {
            if (!string.IsNullOrEmpty(word) &&
                word.StartsWith("\"", StringComparison.OrdinalIgnoreCase) &&
                word.EndsWith("\"", StringComparison.OrdinalIgnoreCase))
            {
                // Trim removes every leading and trailing quote, so "\"\"a\"\"" becomes "a". A
                // single '"' starts and ends with a quote, so it becomes empty.
                return word.Trim(new char[] { '\"' });
            }
            return word;
        }

        /// <summary>
        /// Returns the domain name and samAccountName from a full downlevel name.
        /// </summary>
        /// <param name="name">The downlevel name of the format domain\loginName.</param>
        /// <param name="samAccountName">The SamAccountName.</param>
        /// <param name="domainName">The domain name.</param>
        public static void CrackSamAccountName(string name, out string samAccountName, out string domainName)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            var parts = name.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 2)
            {
                domainName = parts[0];
                samAccountName = parts[1];
                return;
            }

            throw new FormatException("The name " + name + " was not in a SamAccountName format.");
        }
    }
}
