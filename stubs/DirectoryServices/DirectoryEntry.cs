// Stand-in for System.DirectoryServices' DirectoryEntry over the domain data file (see
// DirectoryDomain.cs): only the members the directory code calls.
namespace System.DirectoryServices
{
    using System.Collections.Generic;
    using System.Linq;

    [Flags]
    public enum AuthenticationTypes
    {
        Secure = 1,
        Signing = 512
    }

    /// <summary>
    /// An entry at LDAP://host/DN. Property writes are staged until CommitChanges; a child made by
    /// Children.Add is created by its own CommitChanges.
    /// </summary>
    public class DirectoryEntry : IDisposable
    {
        private readonly string username;
        private readonly string password;
        private string newSchemaClassName;
        private PropertyCollection properties;

        /// <summary>
        /// The authentication type is ignored here, unlike System.DirectoryServices, which binds
        /// with it. Every bind in this stub checks only the user name and password against the data
        /// file.
        /// </summary>
        public DirectoryEntry(string path, string username, string password, AuthenticationTypes authenticationType)
            : this(path.Substring(path.IndexOf('/', "LDAP://".Length) + 1), username, password, null)
        {
        }

        private DirectoryEntry(string dn, string username, string password, string newSchemaClassName)
        {
            this.Dn = dn;
            this.username = username;
            this.password = password;
            this.newSchemaClassName = newSchemaClassName;
        }

        internal string Dn { get; }

        public object NativeObject => this.Bind().Get(this.Dn);

        public PropertyCollection Properties =>
            this.properties ?? (this.properties = new PropertyCollection(this.newSchemaClassName == null ? this.Bind().Get(this.Dn) : null));

        public DirectoryEntries Children => new DirectoryEntries(this);

        internal DirectoryEntry NewChild(string name, string schemaClassName)
        {
            return new DirectoryEntry(name + "," + this.Dn, this.username, this.password, schemaClassName);
        }

        internal DirectoryDomain Bind()
        {
            return DirectoryDomain.Bind(this.username, this.password);
        }

        public void CommitChanges()
        {
            var domain = this.Bind();
            if (this.newSchemaClassName != null)
            {
                domain.Get(DirectoryDomain.ParentOf(this.Dn));
                if (domain.Find(this.Dn) != null)
                {
                    throw new InvalidOperationException("The object already exists: " + this.Dn);
                }

                domain.Entries.Add(new DirectoryObject { DistinguishedName = this.Dn, ObjectClass = this.newSchemaClassName });
                this.newSchemaClassName = null;
            }
            else if (this.properties == null || !this.properties.Staged.Any())
            {
                return;
            }

            var entry = domain.Get(this.Dn);
            foreach (var staged in this.properties?.Staged.ToList() ?? Enumerable.Empty<KeyValuePair<string, PropertyValueCollection>>())
            {
                entry.Attributes[staged.Key] = staged.Value.Values.ToList();
                staged.Value.IsStaged = false;
            }

            domain.Save();
        }

        /// <summary>
        /// Removes the entry and everything below it at once.
        /// </summary>
        public void DeleteTree()
        {
            var domain = this.Bind();
            domain.Get(this.Dn);
            domain.Entries.RemoveAll(e => DirectoryDomain.IsSameDn(e.DistinguishedName, this.Dn) || DirectoryDomain.IsBelow(e.DistinguishedName, this.Dn));
            domain.Save();
        }

        /// <summary>
        /// Calls a method of the directory object; SetPassword is the one there is.
        /// </summary>
        public object Invoke(string methodName, params object[] args)
        {
            // Only SetPassword is handled; any other method name throws NotSupportedException. The
            // library instead passes the call on to the directory object's own method of that
            // name.
            if (methodName != "SetPassword")
            {
                throw new NotSupportedException(methodName);
            }

            var domain = this.Bind();
            domain.Get(this.Dn).Password = (string)args[0];
            domain.Save();
            return null;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The children of an entry.
    /// </summary>
    public class DirectoryEntries
    {
        private readonly DirectoryEntry parent;

        internal DirectoryEntries(DirectoryEntry parent)
        {
            this.parent = parent;
        }

        public DirectoryEntry Add(string name, string schemaClassName)
        {
            return this.parent.NewChild(name, schemaClassName);
        }
    }
}
