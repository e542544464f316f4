// Stand-in for DevExpress XPO (outside code, not available here): the persistent object base
// classes, association collections, LINQ queries (LINQ to objects over a session) and views.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpo
{
    public interface IXPSimpleObject
    {
        Session Session { get; }
    }
    public interface IXPObject : IXPSimpleObject { }

    public class ObjectChangeEventArgs : EventArgs
    {
        public ObjectChangeEventArgs(string propertyName, object oldValue, object newValue) { PropertyName = propertyName; OldValue = oldValue; NewValue = newValue; }
        public string PropertyName { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }
    public delegate void ObjectChangeEventHandler(object sender, ObjectChangeEventArgs e);

    /// <summary>
    /// A persistent object. Constructed by user code it is new (AfterConstruction runs); read from the
    /// database it is filled through its property setters while IsLoading is true, then OnLoaded runs.
    /// </summary>
    public class XPBaseObject : IXPObject, INotifyPropertyChanged
    {
        internal bool isNew;
        readonly Dictionary<string, object> delayed = new Dictionary<string, object>();
        readonly Dictionary<string, object> collections = new Dictionary<string, object>();

        /// <summary>
        /// Leaves Session null and registers nothing, unlike XPO, whose parameterless constructor
        /// uses the default session.
        /// </summary>
        public XPBaseObject() { }
        public XPBaseObject(Session session)
        {
            Session = session;
            if (session == null || session.IsObjectsLoading) return;
            session.Register(this);
            AfterConstruction();
        }

        public Session Session { get; private set; }
        public bool IsLoading { get; internal set; }
        public bool IsDeleted { get; internal set; }
        public bool IsInvalidated { get; internal set; }

        public event ObjectChangeEventHandler Changed;
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void AfterConstruction() { }
        protected virtual void OnSaving() { }
        protected virtual void OnSaved() { }
        protected virtual void OnLoaded() { }
        protected virtual void OnDeleting() { }
        protected virtual void OnDeleted() { }
        internal void FireSaving() { OnSaving(); }
        internal void FireSaved() { OnSaved(); }
        internal void FireLoaded() { OnLoaded(); }
        internal void FireDeleting() { OnDeleting(); }
        internal void FireDeleted() { OnDeleted(); }

        protected virtual void OnChanged(string propertyName, object oldValue, object newValue)
        {
            if (IsLoading) return;
            if (Session != null) Session.MarkChanged(this);
            Changed?.Invoke(this, new ObjectChangeEventArgs(propertyName, oldValue, newValue));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        protected void OnChanged(string propertyName) { OnChanged(propertyName, null, null); }
        protected void OnChanged() { OnChanged(null, null, null); }

        protected bool SetPropertyValue<T>(string propertyName, ref T propertyValueHolder, T newValue)
        {
            if (EqualityComparer<T>.Default.Equals(propertyValueHolder, newValue)) return false;
            var old = propertyValueHolder;
            propertyValueHolder = newValue;
            OnChanged(propertyName, old, newValue);
            return true;
        }

        protected T GetDelayedPropertyValue<T>(string propertyName)
        {
            object v;
            // Delayed values are not fetched on first read in this stub: the getter gives what the
            // setter stored (filled while loading) or default(T). XPO instead reads a delayed
            // property from the database when it is first accessed.
            return delayed.TryGetValue(propertyName, out v) ? (T)v : default(T);
        }
        protected bool SetDelayedPropertyValue<T>(string propertyName, T value)
        {
            var old = GetDelayedPropertyValue<T>(propertyName);
            if (EqualityComparer<T>.Default.Equals(old, value) && delayed.ContainsKey(propertyName)) return false;
            delayed[propertyName] = value;
            OnChanged(propertyName, old, value);
            return true;
        }

        /// <summary>The association collection of the named property (one instance per object and property).</summary>
        protected XPCollection<T> GetCollection<T>(string propertyName)
        {
            object c;
            if (!collections.TryGetValue(propertyName, out c))
                collections[propertyName] = c = new XPCollection<T>(Session, this, XPClass.Get(GetType()).FindMember(propertyName));
            return (XPCollection<T>)c;
        }

        public object Evaluate(string expression) { return Evaluate(CriteriaOperator.Parse(expression)); }
        public object Evaluate(CriteriaOperator expression) { return ReferenceEquals(expression, null) ? null : expression.Eval(this); }

        public void Save() { Session.Save(this); }
        public void Delete() { Session.Delete(this); }
        public void Reload() { Session.Reload(this); }
    }

    /// <summary>A persistent object with an integer key given when it is first written.</summary>
    [NonPersistent]
    public class XPObject : XPBaseObject
    {
        public XPObject() { }
        public XPObject(Session session) : base(session) { }
        [Key(true)]
        public int Oid { get; set; }
    }

    /// <summary>
    /// Objects of a type in a session, optionally filtered by a criteria; or an association collection:
    /// the objects whose back reference points to the owner (Add/Remove set that reference).
    /// </summary>
    public class XPCollection<T> : IList<T>, IList
    {
        readonly XPBaseObject owner;
        readonly XPMember member;
        List<T> items;
        int stamp = -1;
        bool loaded;
        CriteriaOperator criteria, filter;
        IList<SortProperty> sorting = new List<SortProperty>();

        public XPCollection(Session session) : this(session, (CriteriaOperator)null) { }
        public XPCollection(Session session, CriteriaOperator criteria) { Session = session; this.criteria = criteria; }
        public XPCollection(Session session, Type objType, CriteriaOperator criteria) : this(session, criteria) { }
        internal XPCollection(Session session, XPBaseObject owner, XPMember member) { Session = session; this.owner = owner; this.member = member; }

        public Session Session { get; private set; }
        public CriteriaOperator Criteria { get { return criteria; } set { criteria = value; stamp = -1; } }
        public CriteriaOperator Filter { get { return filter; } set { filter = value; stamp = -1; } }
        /// <summary>The order of the items (by property paths); none keeps the loading order.</summary>
        public IList<SortProperty> Sorting { get { return sorting; } set { sorting = value ?? new List<SortProperty>(); stamp = -1; } }
        /// <summary>Raised when Add or Remove changed the collection.</summary>
        public event ListChangedEventHandler ListChanged;

        List<T> Items
        {
            get
            {
                if (stamp == Session.Stamp && items != null) return items;
                IEnumerable<XPBaseObject> source;
                if (member != null) { source = Session.Associated(owner, member, !loaded); loaded = true; }
                else if (!loaded) { source = Session.GetObjectsInternal(typeof(T), criteria); loaded = true; }
                else source = Session.Visible(typeof(T)).Where(o => CriteriaOperator.Fit(criteria, o));
                var fitting = source.Where(o => CriteriaOperator.Fit(filter, o));
                foreach (var s in sorting.Reverse())
                    fitting = s.Direction == DB.SortingDirection.Ascending ? fitting.OrderBy(o => CriteriaOperator.GetPath(o, s.PropertyName), SortProperty.Comparer)
                        : fitting.OrderByDescending(o => CriteriaOperator.GetPath(o, s.PropertyName), SortProperty.Comparer);
                items = fitting.Cast<T>().ToList();
                stamp = Session.Stamp;
                return items;
            }
        }

        public void Reload() { loaded = false; stamp = -1; }
        public int Count { get { return Items.Count; } }
        public T this[int index] { get { return Items[index]; } set { throw new NotSupportedException(); } }
        /// <summary>
        /// The item is not put into a list in this stub: only the back reference is set and the
        /// cached items are dropped, so the item is listed only if the next rebuild finds it. In
        /// XPO, Add puts the object into the collection.
        /// </summary>
        public void Add(T item)
        {
            if (member != null) XPClass.Get(owner.GetType()).BackReference(member).SetValue(item, owner);
            stamp = -1;
            ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.ItemAdded, IndexOf(item)));
        }
        public bool Remove(T item)
        {
            // Outside an association collection Remove does nothing and gives false, unlike XPO,
            // which takes the object out of the collection.
            if (member == null || !Contains(item)) return false;
            int index = IndexOf(item);
            XPClass.Get(owner.GetType()).BackReference(member).SetValue(item, null);
            stamp = -1;
            ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
            return true;
        }
        public bool Contains(T item) { return Items.Contains(item); }
        public int IndexOf(T item) { return Items.IndexOf(item); }
        public void CopyTo(T[] array, int arrayIndex) { Items.CopyTo(array, arrayIndex); }
        public IEnumerator<T> GetEnumerator() { return Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public bool IsReadOnly { get { return false; } }
        public void Insert(int index, T item) { Add(item); }
        public void RemoveAt(int index) { Remove(this[index]); }
        public void Clear() { foreach (var i in Items.ToList()) Remove(i); }

        object IList.this[int index] { get { return this[index]; } set { throw new NotSupportedException(); } }
        int IList.Add(object value) { Add((T)value); return IndexOf((T)value); }
        bool IList.Contains(object value) { return value is T && Contains((T)value); }
        int IList.IndexOf(object value) { return value is T ? IndexOf((T)value) : -1; }
        void IList.Insert(int index, object value) { Add((T)value); }
        void IList.Remove(object value) { if (value is T) Remove((T)value); }
        bool IList.IsFixedSize { get { return false; } }
        void ICollection.CopyTo(Array array, int index) { ((ICollection)Items).CopyTo(array, index); }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }
    }

    interface IXPQueryRoot { IQueryable Objects(); }

    /// <summary>LINQ over the objects of the type in the session (read from the database when enumerated).</summary>
    public class XPQuery<T> : IOrderedQueryable<T>, IXPQueryRoot
    {
        public XPQuery(Session session) { Session = session; Expression = Expression.Constant(this); }
        public Session Session { get; private set; }
        public Expression Expression { get; private set; }
        public Type ElementType { get { return typeof(T); } }
        public IQueryProvider Provider { get { return XPQueryProvider.Instance; } }
        /// <summary>
        /// Queries run in memory over the objects read for the whole type, unlike XPO, which turns
        /// the LINQ expression into SQL run by the database.
        /// </summary>
        IQueryable IXPQueryRoot.Objects() { return Session.GetObjectsInternal(typeof(T), null).Cast<T>().AsQueryable(); }
        public IEnumerator<T> GetEnumerator() { return ((IXPQueryRoot)this).Objects().Cast<T>().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// Runs queries as LINQ to objects over the loaded objects; Max/Min/Average of no elements give the
    /// default value (as a database gives null).
    /// </summary>
    class XPQueryProvider : ExpressionVisitor, IQueryProvider
    {
        public static readonly XPQueryProvider Instance = new XPQueryProvider();
        class Query<T> : IOrderedQueryable<T>
        {
            public Query(Expression e) { Expression = e; }
            public Expression Expression { get; private set; }
            public Type ElementType { get { return typeof(T); } }
            public IQueryProvider Provider { get { return Instance; } }
            public IEnumerator<T> GetEnumerator() { return new EnumerableQuery<T>(Instance.Visit(Expression)).AsEnumerable().GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }
        protected override Expression VisitConstant(ConstantExpression node)
        {
            var root = node.Value as IXPQueryRoot;
            return root == null ? node : Expression.Constant(root.Objects(), typeof(IQueryable<>).MakeGenericType(((IQueryable)root).ElementType));
        }
        /// <summary>A member of a missing reference is null, as a database joins it (p.Protocol.Oid of a picture without protocol).</summary>
        protected override Expression VisitMember(MemberExpression node)
        {
            var inner = Visit(node.Expression);
            var access = node.Update(inner);
            if (inner == null || inner.Type.IsValueType || inner is ConstantExpression || inner is ParameterExpression) return access;
            return Expression.Condition(Expression.ReferenceEqual(inner, Expression.Constant(null, inner.Type)), Expression.Default(node.Type), access);
        }
        public IQueryable<TElement> CreateQuery<TElement>(Expression expression) { return new Query<TElement>(expression); }
        public IQueryable CreateQuery(Expression expression)
        {
            var type = expression.Type.GetInterfaces().Concat(new[] { expression.Type }).First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).GetGenericArguments()[0];
            return (IQueryable)Activator.CreateInstance(typeof(Query<>).MakeGenericType(type), expression);
        }
        public TResult Execute<TResult>(Expression expression)
        {
            var e = Visit(expression);
            try { return ((IQueryProvider)new EnumerableQuery<TResult>(e)).Execute<TResult>(e); }
            catch (Exception x) when (x.GetBaseException() is InvalidOperationException && expression is MethodCallExpression
                                      && new[] { "Max", "Min", "Average" }.Contains(((MethodCallExpression)expression).Method.Name))
            {
                return default(TResult);
            }
        }
        public object Execute(Expression expression) { return Execute<object>(expression); }
    }

    /// <summary>The objects of a class fitting a criteria, seen as rows of the named properties.</summary>
    public class XPView : IEnumerable
    {
        readonly Session session;
        readonly Type type;
        readonly string[] properties;
        public XPView(Session session, Type objType, string properties, CriteriaOperator criteria)
        {
            this.session = session;
            type = objType;
            this.properties = properties.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).ToArray();
            Criteria = criteria;
        }
        public CriteriaOperator Criteria { get; set; }
        List<object[]> Rows
        {
            // Each row is an object array of the property values in the given order, unlike XPO,
            // whose view holds ViewRecord objects.
            get { return session.GetObjectsInternal(type, Criteria).Select(o => properties.Select(p => CriteriaOperator.GetPath(o, p)).ToArray()).ToList(); }
        }
        public int Count { get { return Rows.Count; } }
        public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
    }
}
