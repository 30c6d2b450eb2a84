// Stand-in for System.DirectoryServices.ActiveDirectory's domain lookup over the domain data file
// (see DirectoryDomain.cs): only the members the directory code calls.
namespace System.DirectoryServices.ActiveDirectory
{
    public enum DirectoryContextType
    {
        Domain = 0
    }

    public class DirectoryContext
    {
        public DirectoryContext(DirectoryContextType contextType, string name, string username, string password)
        {
            this.Name = name;
            this.Username = username;
            this.Password = password;
        }

        internal string Name { get; }

        internal string Username { get; }

        internal string Password { get; }
    }

    /// <summary>
    /// The domain named by a context, found by its DNS or NetBIOS name with the context's credentials.
    /// </summary>
    public class Domain : IDisposable
    {
        private readonly DirectoryContext context;
        private readonly string rootDn;

        private Domain(DirectoryContext context, DirectoryDomain domain)
        {
            this.context = context;
            this.Name = domain.DnsName;
            this.rootDn = domain.RootDn;
        }

        public string Name { get; }

        public static Domain GetDomain(DirectoryContext context)
        {
            var domain = DirectoryDomain.Load();
            if (!domain.IsNamed(context.Name))
            {
                throw new ActiveDirectoryObjectNotFoundException("The specified domain does not exist or cannot be contacted: " + context.Name);
            }

            return new Domain(context, domain.Authenticate(context.Username, context.Password));
        }

        /// <summary>
        /// The domain's root entry.
        /// </summary>
        public DirectoryEntry GetDirectoryEntry()
        {
            return new DirectoryEntry("LDAP://" + this.Name + "/" + this.rootDn, this.context.Username, this.context.Password, AuthenticationTypes.Secure);
        }

        public void Dispose()
        {
        }
    }

    public class ActiveDirectoryObjectNotFoundException : Exception
    {
        public ActiveDirectoryObjectNotFoundException(string message) : base(message)
        {
        }
    }
}
