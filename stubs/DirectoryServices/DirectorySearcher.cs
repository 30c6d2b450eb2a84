// Stand-in for System.DirectoryServices' DirectorySearcher over the domain data file (see
// DirectoryDomain.cs): only the members the directory code calls.
namespace System.DirectoryServices
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public enum SearchScope
    {
        Base = 0,
        OneLevel = 1,
        Subtree = 2
    }

    public enum ReferralChasingOption
    {
        All = 96
    }

    /// <summary>
    /// Finds the entries at, under or directly below the search root that pass the filter. There
    /// is one domain, so there is no referral to chase.
    /// </summary>
    public class DirectorySearcher : IDisposable
    {
        private readonly DirectoryEntry searchRoot;
        private readonly string filter;
        private readonly string[] propertiesToLoad;
        private readonly SearchScope scope;

        public DirectorySearcher(DirectoryEntry searchRoot, string filter, string[] propertiesToLoad, SearchScope scope)
        {
            this.searchRoot = searchRoot;
            this.filter = filter;
            this.propertiesToLoad = propertiesToLoad;
            this.scope = scope;
        }

        /// <summary>
        /// The value is stored but never read, unlike the library, where it sets how referrals are
        /// chased.
        /// </summary>
        public ReferralChasingOption ReferralChasing { get; set; }

        public SearchResultCollection FindAll()
        {
            var domain = this.searchRoot.Bind();
            var baseDn = domain.Get(this.searchRoot.Dn).DistinguishedName;
            var test = DirectoryDomain.ParseFilter(this.filter);
            return new SearchResultCollection(domain.Entries
                .Where(e => this.IsInScope(e.DistinguishedName, baseDn) && test(e))
                .Select(e => new SearchResult(e, this.propertiesToLoad))
                .ToList());
        }

        private bool IsInScope(string dn, string baseDn)
        {
            switch (this.scope)
            {
                case SearchScope.Base:
                    return DirectoryDomain.IsSameDn(dn, baseDn);
                case SearchScope.OneLevel:
                    return DirectoryDomain.IsBelow(dn, baseDn) && DirectoryDomain.IsSameDn(DirectoryDomain.ParentOf(dn), baseDn);
                default:
                    return DirectoryDomain.IsSameDn(dn, baseDn) || DirectoryDomain.IsBelow(dn, baseDn);
            }
        }

        public void Dispose()
        {
        }
    }

    public class SearchResultCollection : ReadOnlyCollection<SearchResult>, IDisposable
    {
        internal SearchResultCollection(IList<SearchResult> results) : base(results)
        {
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// One entry found, with the requested attributes that have values.
    /// </summary>
    public class SearchResult
    {
        internal SearchResult(DirectoryObject entry, IEnumerable<string> propertiesToLoad)
        {
            // An empty list of properties loads none here, whereas the library then loads every
            // attribute. The adspath value the library adds to each result is not added either.
            foreach (var name in propertiesToLoad.Where(n => entry.Values(n).Count > 0))
            {
                this.Properties.Add(name, new ResultPropertyValueCollection(entry.Values(name)));
            }
        }

        public ResultPropertyCollection Properties { get; } = new ResultPropertyCollection();
    }

    public class ResultPropertyCollection : Dictionary<string, ResultPropertyValueCollection>
    {
        internal ResultPropertyCollection() : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        public bool Contains(string propertyName)
        {
            return this.ContainsKey(propertyName);
        }
    }

    public class ResultPropertyValueCollection : ReadOnlyCollection<object>
    {
        internal ResultPropertyValueCollection(IList<object> values) : base(values)
        {
        }
    }
}
