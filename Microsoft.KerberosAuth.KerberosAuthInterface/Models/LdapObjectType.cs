namespace Microsoft.KerberosAuth.KerberosAuthInterface.Models
{
    using System;

    /// <summary>
    /// LDAP Object type for creating container.
    /// </summary>
    public enum LdapObjectType
    {
        /// <summary>
        /// Organization Unit.
        /// </summary>
        OrganizationalUnit = 0,

        /// <summary>
        /// Computer.
        /// </summary>
        Computer
    }
}
