// Stand-in for System.DirectoryServices' property collections of an entry (see DirectoryDomain.cs).
namespace System.DirectoryServices
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The attributes of one entry, read from the data file and staged when written.
    /// </summary>
    public class PropertyCollection
    {
        private readonly DirectoryObject source;
        private readonly Dictionary<string, PropertyValueCollection> values = new Dictionary<string, PropertyValueCollection>(StringComparer.OrdinalIgnoreCase);

        internal PropertyCollection(DirectoryObject source)
        {
            this.source = source;
        }

        public PropertyValueCollection this[string propertyName]
        {
            get
            {
                if (!this.values.TryGetValue(propertyName, out var collection))
                {
                    collection = new PropertyValueCollection(this.source?.Values(propertyName) ?? new List<object>());
                    this.values[propertyName] = collection;
                }

                return collection;
            }
        }

        internal IEnumerable<KeyValuePair<string, PropertyValueCollection>> Staged => this.values.Where(v => v.Value.IsStaged);
    }

    /// <summary>
    /// The values of one attribute. Setting Value replaces them with one value, or with each
    /// element of an array.
    /// </summary>
    public class PropertyValueCollection
    {
        internal PropertyValueCollection(List<object> values)
        {
            this.Values = values.ToList();
        }

        internal List<object> Values { get; private set; }

        internal bool IsStaged { get; set; }

        public object this[int index] => this.Values[index];

        public object Value
        {
            get
            {
                return this.Values.Count == 0 ? null : this.Values.Count == 1 ? this.Values[0] : this.Values.ToArray();
            }

            set
            {
                this.Values = value is Array array ? array.Cast<object>().ToList() : value == null ? new List<object>() : new List<object> { value };
                this.IsStaged = true;
            }
        }
    }
}
