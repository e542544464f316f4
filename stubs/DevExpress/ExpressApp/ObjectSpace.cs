// Stand-in for DevExpress XAF (outside code, not available here): object spaces over XPO units of
// work and the provider that opens the SQLite data layer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp
{
    public class ObjectsManipulatingEventArgs : EventArgs
    {
        public ObjectsManipulatingEventArgs(IList objects) { Objects = objects; }
        public IList Objects { get; private set; }
    }

    public interface IObjectSpace : IDisposable
    {
        T CreateObject<T>();
        object CreateObject(Type type);
        IList<T> GetObjects<T>(CriteriaOperator criteria = null);
        IList GetObjects(Type type, CriteriaOperator criteria = null);
        IQueryable<T> GetObjectsQuery<T>();
        int GetObjectsCount(Type objectType, CriteriaOperator criteria);
        T FindObject<T>(CriteriaOperator criteria);
        object FindObject(Type objectType, CriteriaOperator criteria);
        T GetObjectByKey<T>(object key);
        object GetObjectByKey(Type objectType, object key);
        T GetObject<T>(T obj);
        object GetObject(object obj);
        object GetKeyValue(object obj);
        void Delete(object obj);
        void CommitChanges();
        void Rollback();
        void Refresh();
        object ReloadObject(object obj);
        void SetModified(object obj);
        bool IsModified { get; }
        IList ModifiedObjects { get; }
        bool IsDisposed { get; }
        event CancelEventHandler Committing;
        event EventHandler Committed;
        event EventHandler<ObjectsManipulatingEventArgs> ObjectDeleted;
        event EventHandler Disposed;
    }

    public interface INestedObjectSpace : IObjectSpace
    {
        IObjectSpace ParentObjectSpace { get; }
    }

    public interface IObjectSpaceProvider
    {
        IObjectSpace CreateObjectSpace();
        IObjectSpace CreateUpdatingObjectSpace(bool allowUpdateSchema);
        void UpdateSchema();
        string ConnectionString { get; }
    }
}

namespace DevExpress.ExpressApp.Xpo
{
    /// <summary>An object space over one UnitOfWork (its Session).</summary>
    public class XPObjectSpace : IObjectSpace
    {
        bool modified;

        public XPObjectSpace(UnitOfWork session) { Session = session; }

        public UnitOfWork Session { get; private set; }
        public bool IsDisposed { get; private set; }
        public bool IsModified { get { return modified || Session.HasChanges; } }
        public IList ModifiedObjects { get { return Session.toSave.Concat(Session.toDelete).Distinct().ToList(); } }

        public event CancelEventHandler Committing;
        public event EventHandler Committed;
        public event EventHandler<ObjectsManipulatingEventArgs> ObjectDeleted;
        public event EventHandler Disposed;

        public T CreateObject<T>() { return (T)CreateObject(typeof(T)); }
        public object CreateObject(Type type) { return Activator.CreateInstance(type, Session); }
        public IList<T> GetObjects<T>(CriteriaOperator criteria = null) { return Session.GetObjectsInternal(typeof(T), criteria).Cast<T>().ToList(); }
        public IList GetObjects(Type type, CriteriaOperator criteria = null) { return Session.GetObjectsInternal(type, criteria); }
        public IQueryable<T> GetObjectsQuery<T>() { return Session.Query<T>(); }
        public int GetObjectsCount(Type objectType, CriteriaOperator criteria) { return Session.GetObjectsInternal(objectType, criteria).Count; }
        public T FindObject<T>(CriteriaOperator criteria) { return Session.FindObject<T>(criteria); }
        public object FindObject(Type objectType, CriteriaOperator criteria) { return Session.FindObject(objectType, criteria); }
        public T GetObjectByKey<T>(object key) { return Session.GetObjectByKey<T>(key); }
        public object GetObjectByKey(Type objectType, object key) { return Session.GetObjectByKey(objectType, key); }
        public object GetKeyValue(object obj) { return Session.GetKeyValue(obj); }

        /// <summary>The object with the same key in this object space.</summary>
        public T GetObject<T>(T obj) { return (T)GetObject((object)obj); }
        public virtual object GetObject(object obj)
        {
            var o = obj as XPBaseObject;
            if (o == null || o.Session == Session) return obj;
            return Session.GetObjectByKey(obj.GetType(), Session.GetKeyValue(obj));
        }

        public void Delete(object obj)
        {
            var list = obj as IList ?? new[] { obj };
            foreach (var o in list.Cast<object>().ToList()) Session.Delete(o);
            ObjectDeleted?.Invoke(this, new ObjectsManipulatingEventArgs(list));
        }

        public void CommitChanges()
        {
            var e = new CancelEventArgs();
            Committing?.Invoke(this, e);
            if (e.Cancel) return;
            Session.CommitChanges();
            modified = false;
            Committed?.Invoke(this, EventArgs.Empty);
        }

        public void Rollback() { Session.RollbackTransaction(); modified = false; }
        public void Refresh() { Rollback(); }
        public object ReloadObject(object obj) { Session.Reload(obj); return obj; }
        public void SetModified(object obj)
        {
            modified = true;
            if (obj is XPBaseObject) Session.MarkChanged((XPBaseObject)obj);
        }

        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            Session.Dispose();
            Disposed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Opens one data layer for the connection string ("Data Source=file.sqlite") and creates object spaces on it.</summary>
    public class XPObjectSpaceProvider : IObjectSpaceProvider
    {
        IDataLayer dataLayer;

        /// <summary>
        /// The connection and threadSafe arguments are ignored in this stub, which always opens a
        /// single layer from the connection string; XAF uses a given connection and can build a
        /// thread-safe layer.
        /// </summary>
        public XPObjectSpaceProvider(string connectionString, IDbConnection connection = null, bool threadSafe = false) { ConnectionString = connectionString; }

        public string ConnectionString { get; private set; }
        /// <summary>The persistent types whose tables UpdateSchema creates (set by the application from its modules).</summary>
        public IList<Type> PersistentTypes { get; } = new List<Type>();
        public IDataLayer DataLayer { get { return dataLayer ?? (dataLayer = new SimpleDataLayer(ConnectionString)); } }

        public IObjectSpace CreateObjectSpace() { return new XPObjectSpace(new UnitOfWork(DataLayer)); }
        public IObjectSpace CreateUpdatingObjectSpace(bool allowUpdateSchema)
        {
            if (allowUpdateSchema) UpdateSchema();
            return CreateObjectSpace();
        }
        public void UpdateSchema() { DataLayer.UpdateSchema(PersistentTypes.ToArray()); }
    }

    public static class CalculatedPersistentAliasHelper
    {
        /// <summary>Nothing to prepare: the project's classes have no calculated persistent aliases.</summary>
        public static void CustomizeTypesInfo(DC.ITypesInfo typesInfo) { }
    }
}
