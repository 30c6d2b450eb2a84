namespace Microsoft.KerberosAuth.KerberosAuthInterface.OnPremiseOperations
{
    using System.DirectoryServices;

    /// <summary>
    /// Constants for directory operation.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Gets Ldap Query Prefix.
        /// </summary>
        internal const string LdapQueryPrefix = "LDAP://{0}/{1}";

        /// <summary>
        /// Gets or operator for ldap.
        /// </summary>
        internal const string OrOperatorLdapFilters = "(|{0})";

        /// <summary>
        /// Gets or sets Sam Account Filter.
        /// </summary>
        internal const string SamLdapFilter = "(sAMAccountName={0})";

        /// <summary>
        /// Gets no Filter.
        /// </summary>
        internal const string NoFilter = "(objectClass=*)";

        /// <summary>
        /// Gets or sets Sam account name format.
        /// </summary>
        internal const string SamAccountNameFormat = "{0}$";

        /// <summary>
        /// Gets or sets Service Principal Name.
        /// </summary>
        internal const string ServicePrincipalNameFilter = "(servicePrincipalName={0})";

        /// <summary>
        /// Gets the authentication type to be used while sending request to Active Directory.
        /// </summary>
        internal const AuthenticationTypes AuthType = AuthenticationTypes.Signing | AuthenticationTypes.Secure;

        /// <summary>
        /// Gets Ldap property DistinguishedName.
        /// </summary>
        internal const string DistinguishedName = "distinguishedName";

        /// <summary>
        /// Gets the Ldap property Spns.
        /// </summary>
        internal const string Spn = "servicePrincipalName";

        /// <summary>
        /// Gets Ldap Reset password property name.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CS002:SecretInNextLine", Justification = "credscan false positive")]
        internal const string Password = "SetPassword";

        /// <summary>
        /// Gets WellKnownObjects LDAP Attribute.
        /// </summary>
        internal const string WellKnownObjects = "wellKnownObjects";

        /// <summary>
        /// Contants needs to compose OU dn.
        /// </summary>
        internal const string OuPrefix = "OU={0},{1}";

        /// <summary>
        /// String needs to compose CN dn.
        /// </summary>
        internal const string CnChildPrefix = "CN={0}";
    }
}
