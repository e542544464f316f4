// Stand-in for DevExpress XPO (outside code, not available here): Session, UnitOfWork and
// NestedUnitOfWork - an identity map per session, change tracking, and writes on commit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpo
{
    /// <summary>
    /// Objects read from the database are one instance per session and key. Save() marks an object for
    /// writing (written at once outside a transaction); a UnitOfWork also writes every new and changed
    /// object on CommitChanges. Delete() deletes [Aggregated] children with it and clears the references
    /// of other associated objects.
    /// </summary>
    public class Session : IDisposable
    {
        internal readonly List<XPBaseObject> objects = new List<XPBaseObject>();
        readonly Dictionary<string, XPBaseObject> identity = new Dictionary<string, XPBaseObject>();
        internal readonly List<XPBaseObject> toSave = new List<XPBaseObject>();
        internal readonly List<XPBaseObject> toDelete = new List<XPBaseObject>();
        internal int loading, Stamp;
        bool inTransaction;

        public Session(IDataLayer layer) { DataLayer = layer; }

        public IDataLayer DataLayer { get; protected set; }
        public bool IsObjectsLoading { get { return loading > 0; } }
        /// <summary>
        /// This stub only stores the flag and writes every mapped column of a saved object, whereas
        /// XPO with it on updates only the members that changed.
        /// </summary>
        public bool TrackPropertiesModifications { get; set; }
        public virtual bool InTransaction { get { return inTransaction; } }
        public bool IsDisposed { get; private set; }
        internal SimpleDataLayer Store { get { return (SimpleDataLayer)DataLayer; } }

        public virtual void BeginTransaction() { inTransaction = true; }
        public virtual void CommitTransaction() { inTransaction = false; Commit(); }
        public virtual void RollbackTransaction()
        {
            inTransaction = false;
            foreach (var o in toSave.Concat(toDelete).ToList())
            {
                if (o.isNew) { objects.Remove(o); o.IsInvalidated = true; }
                else { o.IsDeleted = false; Reload(o); }
            }
            toSave.Clear();
            toDelete.Clear();
            Stamp++;
        }

        public bool IsObjectToDelete(object theObject) { return toDelete.Contains(theObject); }
        internal bool HasChanges { get { return toSave.Count > 0 || toDelete.Count > 0; } }

        internal void Register(XPBaseObject o)
        {
            if (IsObjectsLoading) return;
            o.isNew = true;
            objects.Add(o);
            toSave.Add(o);
            Stamp++;
        }

        internal void MarkChanged(XPBaseObject o)
        {
            Stamp++;
            if (this is UnitOfWork && !o.IsDeleted && !toSave.Contains(o)) toSave.Add(o);
        }

        public void Save(object theObject)
        {
            var o = (XPBaseObject)theObject;
            if (!toSave.Contains(o)) toSave.Add(o);
            if (!InTransaction) Commit();
        }

        public void Delete(object theObject)
        {
            var o = (XPBaseObject)theObject;
            if (o.IsDeleted) return;
            o.FireDeleting();
            o.IsDeleted = true;
            var cls = XPClass.Get(o.GetType());
            foreach (var c in cls.Collections)
                foreach (var child in Associated(o, c, true))
                    if (c.IsAggregated) Delete(child);
                    else if (!child.IsDeleted) cls.BackReference(c).SetValue(child, null);
            foreach (var r in cls.Members.Where(m => m.IsReference && m.IsAggregated))
            {
                var child = r.GetValue(o) as XPBaseObject;
                if (child != null) Delete(child);
            }
            toSave.Remove(o);
            if (o.isNew) objects.Remove(o); else toDelete.Add(o);
            Stamp++;
            o.FireDeleted();
            if (!InTransaction) Commit();
        }

        public void Delete(ICollection objects)
        {
            foreach (var o in objects.Cast<object>().ToList()) Delete(o);
        }

        static string IdKey(XPClass table, object key) { return table.Table + "|" + key; }

        internal IEnumerable<XPBaseObject> Visible(Type type)
        {
            return objects.Where(o => !o.IsDeleted && type.IsInstanceOfType(o));
        }

        /// <summary>The objects of the type in this session (read from the store first), fitting the criteria.</summary>
        internal List<XPBaseObject> GetObjectsInternal(Type type, CriteriaOperator criteria)
        {
            // Every row of the type's tables is read into the session, and the criteria are then
            // checked in memory by CriteriaOperator.Fit, whereas XPO turns the criteria into a
            // database query.
            LoadObjects(type, null, null);
            return Visible(type).Where(o => CriteriaOperator.Fit(criteria, o)).ToList();
        }

        /// <summary>The objects whose back reference of the association collection points to the owner.</summary>
        internal List<XPBaseObject> Associated(XPBaseObject owner, XPMember collection, bool load)
        {
            var back = XPClass.Get(owner.GetType()).BackReference(collection);
            if (load && !owner.isNew) LoadObjects(collection.ElementType, back, owner);
            return Visible(collection.ElementType).Where(o => back.GetValue(o) == owner).ToList();
        }

        /// <summary>Reads the objects of the type (optionally only those whose reference points to the owner) into the session.</summary>
        internal virtual void LoadObjects(Type type, XPMember where, XPBaseObject owner)
        {
            foreach (var table in XPClass.TablesOf(type))
            {
                if (where != null && !table.TableColumns().Any(c => c.Column == where.Column)) continue;
                var rows = where == null ? Store.Select(table) : Store.Select(table, where.Column, where.ToStore(owner));
                foreach (var row in rows) Materialize(table, row);
            }
        }

        XPBaseObject Materialize(XPClass table, Dictionary<string, object> row)
        {
            var key = XPMember.ConvertTo(row[table.Key.Column], table.Key.Type);
            XPBaseObject o;
            if (identity.TryGetValue(IdKey(table, key), out o)) return o;
            object typeName;
            var type = row.TryGetValue("ObjectType", out typeName) && typeName is string ? Persistent.Base.ReflectionHelper.FindType((string)typeName) : null;
            o = CreateLoaded(type ?? table.Type, key);
            Fill(o, row);
            return o;
        }

        internal XPBaseObject CreateLoaded(Type type, object key)
        {
            XPBaseObject o;
            loading++;
            try { o = (XPBaseObject)Activator.CreateInstance(type, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { this }, null); }
            finally { loading--; }
            var cls = XPClass.Get(type);
            cls.Key.SetValue(o, key);
            identity[IdKey(cls.TableClass, key)] = o;
            objects.Add(o);
            Stamp++;
            return o;
        }

        void Fill(XPBaseObject o, Dictionary<string, object> row)
        {
            o.IsLoading = true;
            try
            {
                foreach (var m in XPClass.Get(o.GetType()).Members.Where(m => !m.IsKey))
                {
                    object db;
                    if (!row.TryGetValue(m.Column, out db)) continue;
                    var value = m.FromStore(db);
                    if (m.IsReference && value != null) value = GetObjectByKey(m.Type, value);
                    m.SetValue(o, value);
                }
                o.FireLoaded();
            }
            finally { o.IsLoading = false; }
        }

        public XPQuery<T> Query<T>() { return new XPQuery<T>(this); }

        public object GetObjectByKey(Type classType, object id)
        {
            if (id == null) return null;
            id = XPMember.ConvertTo(id, XPClass.Get(classType).Key.Type);
            var o = GetLoadedObjectByKey(classType, id) as XPBaseObject ?? LoadByKey(classType, id);
            return o != null && !o.IsDeleted && classType.IsInstanceOfType(o) ? o : null;
        }
        public T GetObjectByKey<T>(object id) { return (T)GetObjectByKey(typeof(T), id); }

        public object GetLoadedObjectByKey(Type classType, object id)
        {
            XPBaseObject o = null;
            foreach (var table in XPClass.TablesOf(classType))
                if (identity.TryGetValue(IdKey(table, id), out o)) return o;
            return objects.FirstOrDefault(x => x.isNew && classType.IsInstanceOfType(x) && Equals(GetKeyValue(x), id));
        }

        internal virtual XPBaseObject LoadByKey(Type type, object key)
        {
            foreach (var table in XPClass.TablesOf(type))
                foreach (var row in Store.Select(table, table.Key.Column, table.Key.ToStore(key)))
                    return Materialize(table, row);
            return null;
        }

        public object GetKeyValue(object theObject) { return XPClass.Get(theObject.GetType()).Key.GetValue(theObject); }

        public ICollection GetObjects(Type classType, CriteriaOperator criteria) { return GetObjectsInternal(classType, criteria); }
        public object FindObject(Type classType, CriteriaOperator criteria) { return GetObjectsInternal(classType, criteria).FirstOrDefault(); }
        public T FindObject<T>(CriteriaOperator criteria) { return (T)FindObject(typeof(T), criteria); }

        /// <summary>Reads the object's stored values again, dropping its unsaved changes.</summary>
        public virtual void Reload(object theObject)
        {
            var o = (XPBaseObject)theObject;
            if (o.isNew) return;
            var table = XPClass.Get(o.GetType()).TableClass;
            var row = Store.Select(table, table.Key.Column, table.Key.ToStore(GetKeyValue(o))).FirstOrDefault();
            if (row != null) Fill(o, row);
            toSave.Remove(o);
            Stamp++;
        }

        public object ExecuteScalar(string sql, string[] parameterNames, object[] parameterValues) { return Store.ExecuteScalar(sql, parameterNames, parameterValues); }
        public object ExecuteScalar(string sql) { return Store.ExecuteScalar(sql, null, null); }

        public void UpdateSchema(params Type[] types) { DataLayer.UpdateSchema(types); }

        /// <summary>Calls OnSaving on every object to save (also on those added meanwhile), writes, then calls OnSaved.</summary>
        internal void Commit()
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            var done = new HashSet<XPBaseObject>();
            for (var wave = toSave.ToList(); wave.Count > 0; wave = toSave.Where(o => !done.Contains(o)).ToList())
                foreach (var o in wave)
                {
                    done.Add(o);
                    if (!o.IsDeleted) o.FireSaving();
                }
            var saved = toSave.Where(o => !o.IsDeleted).ToList();
            var deleted = toDelete.ToList();
            WriteChanges(saved, deleted);
            toSave.Clear();
            toDelete.Clear();
            foreach (var o in deleted)
            {
                objects.Remove(o);
                identity.Remove(IdKey(XPClass.Get(o.GetType()).TableClass, GetKeyValue(o)));
                o.IsInvalidated = true;
            }
            foreach (var o in saved)
            {
                o.isNew = false;
                identity[IdKey(XPClass.Get(o.GetType()).TableClass, GetKeyValue(o))] = o;
            }
            Stamp++;
            foreach (var o in saved) o.FireSaved();
        }

        internal virtual void WriteChanges(List<XPBaseObject> saved, List<XPBaseObject> deleted)
        {
            lock (Store)
                using (var tx = Store.BeginTransaction())
                {
                    var nextKeys = new Dictionary<string, int>();
                    foreach (var o in saved)
                    {
                        var cls = XPClass.Get(o.GetType());
                        var table = cls.TableClass;
                        Store.EnsureTable(table);
                        // An int auto key still at 0 gets one more than the table's current
                        // maximum, counted on per table within this one write, whereas XPO leaves
                        // int identity keys for the database to generate.
                        if (cls.Key.IsAutoKey && (int)cls.Key.GetValue(o) == 0)
                        {
                            int next;
                            if (!nextKeys.TryGetValue(table.Table, out next))
                                next = Convert.ToInt32(Store.ExecuteScalar("SELECT IFNULL(MAX([" + cls.Key.Column + "]), 0) FROM [" + table.Table + "]", null, null)) + 1;
                            cls.Key.SetValue(o, next);
                            nextKeys[table.Table] = next + 1;
                        }
                        else if (cls.Key.Type == typeof(Guid) && (Guid)cls.Key.GetValue(o) == Guid.Empty)
                            cls.Key.SetValue(o, Guid.NewGuid());
                    }
                    foreach (var o in saved)
                    {
                        var cls = XPClass.Get(o.GetType());
                        var values = cls.Members.Select(m => m.ToStore(m.GetValue(o))).Concat(new object[] { o.GetType().FullName }).ToArray();
                        var columns = cls.Members.Select(m => "[" + m.Column + "]").Concat(new[] { "[ObjectType]" });
                        Store.Execute("INSERT OR REPLACE INTO [" + cls.Table + "] (" + string.Join(", ", columns) + ") VALUES ("
                            + string.Join(", ", values.Select((v, i) => "@p" + i)) + ")", values);
                    }
                    foreach (var o in deleted)
                    {
                        var cls = XPClass.Get(o.GetType());
                        Store.Execute("DELETE FROM [" + cls.Table + "] WHERE [" + cls.Key.Column + "] = @p0", cls.Key.ToStore(cls.Key.GetValue(o)));
                    }
                    tx.Commit();
                }
        }

        public virtual void Dispose()
        {
            IsDisposed = true;
            toSave.Clear();
            toDelete.Clear();
        }
    }

    public class UnitOfWork : Session
    {
        public UnitOfWork(IDataLayer layer) : base(layer) { }
        public override bool InTransaction { get { return true; } }
        public void CommitChanges() { Commit(); }
        public override void CommitTransaction() { Commit(); }
    }

    /// <summary>Works on copies of its parent's objects; a commit copies the changes into the parent (not the database).</summary>
    public class NestedUnitOfWork : UnitOfWork
    {
        readonly Dictionary<XPBaseObject, XPBaseObject> parentOf = new Dictionary<XPBaseObject, XPBaseObject>();

        public NestedUnitOfWork(Session parent) : base(parent.DataLayer) { Parent = parent; }
        public Session Parent { get; private set; }

        public T GetNestedObject<T>(T parentObject)
        {
            var p = parentObject as XPBaseObject;
            if (p == null) return default(T);
            var cls = XPClass.Get(p.GetType());
            var key = cls.Key.GetValue(p);
            var o = GetLoadedObjectByKey(p.GetType(), key) as XPBaseObject;
            if (o != null) return (T)(object)o;
            o = CreateLoaded(p.GetType(), key);
            parentOf[o] = p;
            o.IsLoading = true;
            try
            {
                Copy(p, o, x => GetNestedObject(x));
                o.FireLoaded();
            }
            finally { o.IsLoading = false; }
            return (T)(object)o;
        }

        static void Copy(XPBaseObject from, XPBaseObject to, Func<XPBaseObject, XPBaseObject> map)
        {
            foreach (var m in XPClass.Get(from.GetType()).Members.Where(m => !m.IsKey))
            {
                var v = m.GetValue(from);
                m.SetValue(to, m.IsReference ? map(v as XPBaseObject) : v);
            }
        }

        internal override void LoadObjects(Type type, XPMember where, XPBaseObject owner)
        {
            foreach (var p in Parent.GetObjectsInternal(type, null)) GetNestedObject(p);
        }

        internal override XPBaseObject LoadByKey(Type type, object key)
        {
            return GetNestedObject(Parent.GetObjectByKey(type, key) as XPBaseObject);
        }

        public override void Reload(object theObject)
        {
            var o = (XPBaseObject)theObject;
            XPBaseObject p;
            if (!parentOf.TryGetValue(o, out p)) return;
            o.IsLoading = true;
            try { Copy(p, o, x => GetNestedObject(x)); }
            finally { o.IsLoading = false; }
            toSave.Remove(o);
        }

        internal override void WriteChanges(List<XPBaseObject> saved, List<XPBaseObject> deleted)
        {
            Func<XPBaseObject, XPBaseObject> toParent = null;
            toParent = o =>
            {
                if (o == null) return null;
                XPBaseObject p;
                if (parentOf.TryGetValue(o, out p)) return p;
                var cls = XPClass.Get(o.GetType());
                if (cls.Key.Type == typeof(Guid) && (Guid)cls.Key.GetValue(o) == Guid.Empty) cls.Key.SetValue(o, Guid.NewGuid());
                Parent.loading++;
                try { p = (XPBaseObject)Activator.CreateInstance(o.GetType(), Parent); }
                finally { Parent.loading--; }
                cls.Key.SetValue(p, cls.Key.GetValue(o));
                Parent.Register(p);
                return parentOf[o] = p;
            };
            foreach (var o in saved)
            {
                var p = toParent(o);
                p.IsLoading = true;
                try { Copy(o, p, toParent); }
                finally { p.IsLoading = false; }
                Parent.MarkChanged(p);
            }
            foreach (var o in deleted)
            {
                XPBaseObject p;
                if (parentOf.TryGetValue(o, out p)) Parent.Delete(p);
            }
        }
    }
}
