// Stand-in for DevExpress XPO (outside code, not available here): sort properties of collections, the
// many-to-many link class, and namespaces the modules import without using a type of them.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.Xpo.DB
{
    public enum SortingDirection { Ascending, Descending }
}

namespace DevExpress.Xpo
{
    /// <summary>Orders a collection by the value of a property path.</summary>
    public class SortProperty
    {
        public SortProperty(string propertyName, DB.SortingDirection direction) { PropertyName = propertyName; Direction = direction; }
        public string PropertyName { get; set; }
        public DB.SortingDirection Direction { get; set; }
        /// <summary>Compares property values (null first; values of different kinds by their text).</summary>
        internal static readonly IComparer<object> Comparer = Comparer<object>.Create((a, b) =>
            a == null || b == null ? (a == null ? 0 : 1) - (b == null ? 0 : 1)
            : a.GetType() == b.GetType() && a is System.IComparable ? ((System.IComparable)a).CompareTo(b)
            : string.Compare(a.ToString(), b.ToString(), System.StringComparison.CurrentCulture));
    }

    /// <summary>The link object of a many-to-many association (the project's classes have none).</summary>
    public class IntermediateObject { }
}

namespace DevExpress.Xpo.Metadata.Helpers { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpo.DB.Exceptions { internal static class NamespaceAnchor { } }
namespace DevExpress.Persistent.Base.General { internal static class NamespaceAnchor { } }
