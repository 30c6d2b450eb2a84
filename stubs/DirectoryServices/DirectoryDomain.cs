// Stand-in for the domain controller behind System.DirectoryServices: one domain kept in a JSON data
// file, directory.json beside the program (the environment variable STANDIN_DIRECTORY_FILE points to
// another copy). Every call reads the file afresh and every change is written back at once.
namespace System.DirectoryServices
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security.Authentication;
    using System.Text.RegularExpressions;
    using Newtonsoft.Json;

    internal class DirectoryDomain
    {
        public string DnsName { get; set; }

        public string NetBiosName { get; set; }

        public List<DirectoryObject> Entries { get; set; }

        internal string RootDn => "DC=" + string.Join(",DC=", this.DnsName.Split('.'));

        private static string FilePath =>
            Environment.GetEnvironmentVariable("STANDIN_DIRECTORY_FILE") ?? Path.Combine(AppContext.BaseDirectory, "directory.json");

        internal static DirectoryDomain Load()
        {
            return JsonConvert.DeserializeObject<DirectoryDomain>(File.ReadAllText(FilePath));
        }

        /// <summary>
        /// Reads the domain and checks the caller's user name (bare or DOMAIN\name) and password
        /// against its accounts.
        /// </summary>
        internal static DirectoryDomain Bind(string username, string password)
        {
            return Load().Authenticate(username, password);
        }

        internal DirectoryDomain Authenticate(string username, string password)
        {
            var name = username ?? string.Empty;
            var slash = name.IndexOf('\\');
            if (slash >= 0 && this.IsNamed(name.Substring(0, slash)))
            {
                name = name.Substring(slash + 1);
            }

            if (!this.Entries.Any(e => e.Password != null && e.Password == password &&
                                       e.Values("sAMAccountName").Any(v => string.Equals(v as string, name, StringComparison.OrdinalIgnoreCase))))
            {
                throw new AuthenticationException("The user name or password is incorrect.");
            }

            return this;
        }

        internal bool IsNamed(string name)
        {
            return string.Equals(name, this.DnsName, StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(name, this.NetBiosName, StringComparison.OrdinalIgnoreCase);
        }

        internal void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(this, Formatting.Indented));
        }

        internal DirectoryObject Find(string dn)
        {
            return this.Entries.FirstOrDefault(e => IsSameDn(e.DistinguishedName, dn));
        }

        internal DirectoryObject Get(string dn)
        {
            return this.Find(dn) ?? throw new InvalidOperationException("There is no such object on the server: " + dn);
        }

        internal static bool IsSameDn(string first, string second)
        {
            return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
        }

        internal static bool IsBelow(string dn, string baseDn)
        {
            return dn.EndsWith("," + baseDn, StringComparison.OrdinalIgnoreCase);
        }

        internal static string ParentOf(string dn)
        {
            return dn.Substring(dn.IndexOf(',') + 1);
        }

        /// <summary>
        /// Turns an LDAP filter of presence, equality (with RFC 4515 escapes), and, or and not
        /// terms into a test of one entry; names and values compare without regard to case.
        /// </summary>
        internal static Func<DirectoryObject, bool> ParseFilter(string filter)
        {
            var position = 0;
            var test = ParseTerm(filter, ref position);
            if (position != filter.Length)
            {
                throw new ArgumentException("The search filter is invalid: " + filter);
            }

            return test;
        }

        private static Func<DirectoryObject, bool> ParseTerm(string filter, ref int position)
        {
            if (position >= filter.Length - 1 || filter[position] != '(')
            {
                throw new ArgumentException("The search filter is invalid: " + filter);
            }

            var operation = filter[++position];
            if (operation == '&' || operation == '|' || operation == '!')
            {
                position++;
                var terms = new List<Func<DirectoryObject, bool>>();
                while (position < filter.Length && filter[position] == '(')
                {
                    terms.Add(ParseTerm(filter, ref position));
                }

                if (position >= filter.Length || filter[position] != ')' || terms.Count == 0 || (operation == '!' && terms.Count != 1))
                {
                    throw new ArgumentException("The search filter is invalid: " + filter);
                }

                position++;
                if (operation == '&')
                {
                    return e => terms.All(t => t(e));
                }

                return operation == '|' ? e => terms.Any(t => t(e)) : e => !terms[0](e);
            }

            // Only presence (attr=*) and plain equality are read. Unlike an LDAP server, a value
            // such as ab* is compared as literal text including the asterisk. A term such as
            // (a>=5) is taken as equality on an attribute named "a>", because the split is at the
            // first '='.
            var close = filter.IndexOf(')', position);
            var equals = close < 0 ? -1 : filter.IndexOf('=', position, close - position);
            if (equals <= position)
            {
                throw new ArgumentException("The search filter is invalid: " + filter);
            }

            var attribute = filter.Substring(position, equals - position);
            var value = filter.Substring(equals + 1, close - equals - 1);
            position = close + 1;
            if (value == "*")
            {
                return e => e.Values(attribute).Count > 0;
            }

            value = Regex.Replace(value, @"\\([0-9a-fA-F]{2})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
            return e => e.Values(attribute).Any(v => string.Equals(Convert.ToString(v, CultureInfo.InvariantCulture), value, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// One entry of the domain: its DN, object class, attributes and, for an account, its password.
    /// </summary>
    internal class DirectoryObject
    {
        public string DistinguishedName { get; set; }

        public string ObjectClass { get; set; }

        public string Password { get; set; }

        public Dictionary<string, List<object>> Attributes { get; set; } = new Dictionary<string, List<object>>(StringComparer.OrdinalIgnoreCase);

        internal List<object> Values(string name)
        {
            if (string.Equals(name, "distinguishedName", StringComparison.OrdinalIgnoreCase))
            {
                return new List<object> { this.DistinguishedName };
            }

            if (string.Equals(name, "objectClass", StringComparison.OrdinalIgnoreCase))
            {
                return new List<object> { this.ObjectClass };
            }

            return this.Attributes.TryGetValue(name, out var values) ? values : new List<object>();
        }
    }
}
