namespace Microsoft.KerberosAuth.KerberosAuthInterface
{
    using System.Globalization;

    /// <summary>
    /// Constants used throughout the App
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The default computer account name.
        /// </summary>
        public const string DefaultComputerAccountName = "AZUREADSSOACC";

        /// <summary>
        /// Account name used in SAM-compatible domains (<= Windows 2003)
        /// </summary>
        public const string SamAccountName = "sAMAccountName";
        
        /// <summary>
        /// The SAM account name character limit.
        /// </summary>
        internal const int SamAccountNameCharacterLimit = 20;

        /// <summary>
        /// The SAM account name for the computer account
        /// </summary>
        internal const string SamAccountNameFormat = "{0}$";

        /// <summary>
        /// Account name used in domains of Windows 2003 and above
        /// </summary>
        public const string ServicePrincipalName = "servicePrincipalName";

        /// <summary>
        /// The enable
        /// </summary>
        public const string Enable = "enable";

        /// <summary>
        /// The lock out time
        /// </summary>
        internal const string LockOutTime = "LockOutTime";

        /// <summary>
        /// The well known objects string format.
        /// </summary>
        internal const string WellKnownObjectsStringFormat = "B:32:AA312825768811D1ADED00C04FD8D5CD:";

        /// <summary>
        /// Attribute that describes account status
        /// </summary>
        internal const string UserAccountControl = "userAccountControl";

        /// <summary>
        /// Account type used for servers available to run 24 hours a day. Account will not be expired after default expiry time.
        /// ADS_UF_NORMAL_ACCOUNT (512, 0x200) | ADS_UF_DONT_EXPIRE_PASSWD (65536, 0x10000)
        /// </summary>
        internal const int AccountNeverExpires = 69632;

        /// <summary>
        /// Account type used for server accounts that are available 24 hours a day.
        /// ADS_UF_ACCOUNTDISABLE (2, 0x2) | ADS_UF_NORMAL_ACCOUNT (512, 0x200) | ADS_UF_SERVER_TRUST_ACCOUNT (8192, 0x2000)
        /// </summary>
        internal const int AccountDisabled = 4098;

        /// <summary>
        /// SPN name used by SSO
        /// </summary>
        internal const string SpnName = "autologon.microsoftazuread-sso.com";
        /// <summary>
        /// A second reserved service name. The default SPN list registers it with both the HOST and
        /// RestrictedKrbHost prefixes.
        /// </summary>
        internal const string AadgSpnName = "aadg.windows.net.nsatc.net";

        /// <summary>
        /// The OU prefix.
        /// </summary>
        internal const string OuPrefix = "OU=";

        /// <summary>
        /// AutoLogon host spn prefix
        /// </summary>
        internal static readonly string AutoLogonHostSpnPrefix = string.Format(CultureInfo.InvariantCulture, "HOST/{0}", SpnName);

        /// <summary>
        /// AutoLogon restricted krb host ssn prefix
        /// </summary>
        internal static readonly string AutoLogonRestrictedKrbHostPrefix = string.Format(CultureInfo.InvariantCulture, "RestrictedKrbHost/{0}", SpnName);

        /// <summary>
        /// HOST SPN for the second service name. It is part of the set checked for conflicts before
        /// an account is created.
        /// </summary>
        internal static readonly string AadgHostSpnPrefix = string.Format(CultureInfo.InvariantCulture, "HOST/{0}", AadgSpnName);

        /// <summary>
        /// RestrictedKrbHost SPN for the second service name. Together with the three others it
        /// forms the default list of four SPNs.
        /// </summary>
        internal static readonly string AadgRestrictedKrbHostPrefix = string.Format(CultureInfo.InvariantCulture, "RestrictedKrbHost/{0}", AadgSpnName);

        /// <summary>
        /// The password length.
        /// </summary>
        internal static int PasswordLength = 256;
    }
}
