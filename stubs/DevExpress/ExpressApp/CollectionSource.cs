// Stand-in for DevExpress XAF (outside code, not available here): collection sources, the object
// lists that list views show (a class's objects filtered by named criteria, or a collection property).
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp
{
    /// <summary>Named criteria, all of which the listed objects must fit; a change reloads the owner.</summary>
    public class CriteriaDictionary : IEnumerable<KeyValuePair<string, CriteriaOperator>>
    {
        readonly Dictionary<string, CriteriaOperator> items = new Dictionary<string, CriteriaOperator>();
        readonly CollectionSourceBase owner;
        internal CriteriaDictionary(CollectionSourceBase owner) { this.owner = owner; }
        public CriteriaOperator this[string key]
        {
            get { CriteriaOperator c; return items.TryGetValue(key, out c) ? c : null; }
            set { items[key] = value; owner.Reload(); }
        }
        public bool ContainsKey(string key) { return items.ContainsKey(key); }
        public void Remove(string key) { items.Remove(key); owner.Reload(); }
        public void Clear() { items.Clear(); owner.Reload(); }
        public CriteriaOperator Combined { get { return CriteriaOperator.And(new List<CriteriaOperator>(items.Values).ToArray()); } }
        public IEnumerator<KeyValuePair<string, CriteriaOperator>> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public abstract class CollectionSourceBase : IDisposable
    {
        object collection;
        public static readonly CriteriaOperator EmptyCollectionCriteria = CriteriaOperator.Parse("1 = 0");

        protected CollectionSourceBase(IObjectSpace objectSpace) { ObjectSpace = objectSpace; Criteria = new CriteriaDictionary(this); }

        public IObjectSpace ObjectSpace { get; private set; }
        public abstract Type ObjectType { get; }
        public ITypeInfo ObjectTypeInfo { get { return XafTypesInfo.Instance.FindTypeInfo(ObjectType); } }
        public CriteriaDictionary Criteria { get; private set; }
        /// <summary>The order of the objects (applied when the collection is next created).</summary>
        public List<SortProperty> Sorting { get; } = new List<SortProperty>();
        public event EventHandler CollectionChanged;

        /// <summary>The objects (created on first use, then filtered by the criteria).</summary>
        public IEnumerable Collection
        {
            get
            {
                if (collection == null)
                {
                    collection = CreateCollection();
                    ApplyCriteriaCore(Criteria.Combined);
                    ApplyTopReturnedObjects();
                }
                return (IEnumerable)collection;
            }
        }
        public IList List { get { return Collection as IList; } }
        public int GetCount() { var c = Collection as ICollection; return c == null ? 0 : c.Count; }

        public void Reload()
        {
            collection = null;
            CollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected abstract object CreateCollection();
        protected virtual void ApplyCriteriaCore(CriteriaOperator criteria) { }
        protected virtual void ApplyTopReturnedObjects() { }
        public virtual void Dispose() { collection = null; }
    }

    /// <summary>The objects of a class in the object space (a live XPCollection).</summary>
    public class CollectionSource : CollectionSourceBase
    {
        readonly Type objectType;
        public CollectionSource(IObjectSpace objectSpace, Type objectType) : base(objectSpace) { this.objectType = objectType; }
        /// <summary>
        /// isServerMode is ignored in this stub, so the source always loads a plain XPCollection;
        /// in XAF, true gives a server-mode collection that loads rows from the database on demand.
        /// </summary>
        public CollectionSource(IObjectSpace objectSpace, Type objectType, bool isServerMode) : this(objectSpace, objectType) { }
        public override Type ObjectType { get { return objectType; } }

        protected override object CreateCollection()
        {
            return Activator.CreateInstance(typeof(XPCollection<>).MakeGenericType(ObjectType), ((XPObjectSpace)ObjectSpace).Session);
        }
        protected override void ApplyCriteriaCore(CriteriaOperator criteria)
        {
            Collection.GetType().GetProperty("Criteria").SetValue(Collection, criteria, null);
            Collection.GetType().GetProperty("Sorting").SetValue(Collection, new List<SortProperty>(Sorting), null);
        }
    }

    /// <summary>The collection property of a master object (e.g. a nested list view's objects).</summary>
    public class PropertyCollectionSource : CollectionSourceBase
    {
        public PropertyCollectionSource(IObjectSpace objectSpace, Type masterObjectType, object masterObject, IMemberInfo memberInfo) : base(objectSpace)
        {
            MasterObjectType = masterObjectType;
            MasterObject = masterObject;
            MemberInfo = memberInfo;
        }
        public Type MasterObjectType { get; private set; }
        public object MasterObject { get; private set; }
        public IMemberInfo MemberInfo { get; private set; }
        public override Type ObjectType
        {
            // A non-generic collection property gives typeof(object) in this stub, so criteria and
            // type info fall back to object; XAF takes the member's list element type instead.
            get { var t = MemberInfo.MemberType; return t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object); }
        }
        protected override object CreateCollection() { return MemberInfo.GetValue(MasterObject); }
        protected override void ApplyCriteriaCore(CriteriaOperator criteria)
        {
            var p = Collection.GetType().GetProperty("Filter");
            if (p != null) p.SetValue(Collection, criteria, null);
        }
    }
}
