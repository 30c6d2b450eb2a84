namespace Microsoft.KerberosAuth.KerberosAuthInterface.Models
{
    using System.Security;

    /// <summary>
    /// Represents a credential for the needed account.
    /// </summary>
    public class Credential
    {
        /// <summary>
        /// The SecureString is stored by reference and not copied, so disposing it elsewhere also
        /// invalidates this credential.
        /// </summary>
        public Credential(string username, SecureString password)
        {
            this.Username = username;
            this.Password = password;
        }

        /// <summary>
        /// Username for authentication.
        /// </summary>
        public string Username { get; protected set; }

        /// <summary>
        /// Password for authentication.
        /// </summary>
        public SecureString Password { get; protected set; }
    }
}
