// Stand-in for DevExpress XAF (outside code, not available here): the application with its modules,
// module setup, database update at start and the events the modules subscribe to.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp
{
    public class TypeCollection : List<Type> { }

    public class ObjectSpaceCreatedEventArgs : EventArgs
    {
        public ObjectSpaceCreatedEventArgs(IObjectSpace objectSpace) { ObjectSpace = objectSpace; }
        public IObjectSpace ObjectSpace { get; private set; }
    }
    public class LogonEventArgs : EventArgs
    {
        public LogonEventArgs(object logonParameters) { LogonParameters = logonParameters; }
        public object LogonParameters { get; private set; }
    }
    public class DatabaseUpdaterEventArgs : EventArgs
    {
        public DatabaseUpdaterEventArgs(IList<ModuleUpdater> updaters) { Updaters = updaters; }
        public IList<ModuleUpdater> Updaters { get; private set; }
    }

    /// <summary>A message meant for the user (shown as it is, without a stack).</summary>
    public class UserFriendlyException : Exception
    {
        public UserFriendlyException(string message) : base(message) { }
        public UserFriendlyException(Exception inner) : base(inner.Message, inner) { }
    }

    /// <summary>A part of the application: the modules it needs, its persistent types and database updaters.</summary>
    public partial class ModuleBase : Component
    {
        public TypeCollection RequiredModuleTypes { get; } = new TypeCollection();
        public TypeCollection AdditionalExportedTypes { get; } = new TypeCollection();
        public XafApplication Application { get; private set; }

        /// <summary>The persistent classes of the module's assembly (not of the framework's) and its additional exported types.</summary>
        public virtual IEnumerable<Type> GetExportedTypes()
        {
            var own = GetType().Assembly == typeof(ModuleBase).Assembly ? new Type[0] : GetType().Assembly.GetTypes();
            return own.Where(t => XPClass.IsPersistentType(t) && !t.IsGenericTypeDefinition).Concat(AdditionalExportedTypes).Distinct();
        }
        public virtual void Setup(XafApplication application) { Application = application; }
        public virtual void CustomizeTypesInfo(ITypesInfo typesInfo) { }
        public virtual void ExtendModelInterfaces(ModelInterfaceExtenders extenders) { }
        public virtual IEnumerable<ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB) { return new ModuleUpdater[0]; }
    }

    /// <summary>
    /// Setup() collects the modules (with their RequiredModuleTypes, dependencies first), calls their
    /// Setup, CustomizeTypesInfo and ExtendModelInterfaces and raises SetupComplete; UpdateDatabase()
    /// runs every module's updaters around the schema update; Logon() raises LoggedOn.
    /// </summary>
    public partial class XafApplication : IDisposable
    {
        public string ApplicationName { get; set; }
        public string ConnectionString { get; set; }
        public List<ModuleBase> Modules { get; } = new List<ModuleBase>();
        public IObjectSpaceProvider ObjectSpaceProvider { get; protected set; }
        public ITypesInfo TypesInfo { get { return XafTypesInfo.Instance; } }
        public ModelInterfaceExtenders ModelInterfaceExtenders { get; } = new ModelInterfaceExtenders();

        public event EventHandler SetupComplete;
        public event EventHandler<ObjectSpaceCreatedEventArgs> ObjectSpaceCreated;
        public event EventHandler<DatabaseUpdaterEventArgs> DatabaseUpdaterCreating;
        public event EventHandler<LogonEventArgs> LoggedOn;
        public event EventHandler LoggedOff;

        protected virtual IObjectSpaceProvider CreateObjectSpaceProvider() { return new XPObjectSpaceProvider(ConnectionString); }

        public virtual void Setup()
        {
            var all = new List<ModuleBase>();
            foreach (var m in Modules.ToList()) AddModule(m, all);
            Modules.Clear();
            Modules.AddRange(all);
            if (ObjectSpaceProvider == null) ObjectSpaceProvider = CreateObjectSpaceProvider();
            var provider = ObjectSpaceProvider as XPObjectSpaceProvider;
            if (provider != null)
                foreach (var t in Modules.SelectMany(m => m.GetExportedTypes()).Distinct()) provider.PersistentTypes.Add(t);
            foreach (var m in Modules) m.Setup(this);
            foreach (var m in Modules) m.CustomizeTypesInfo(TypesInfo);
            foreach (var m in Modules) m.ExtendModelInterfaces(ModelInterfaceExtenders);
            SetupViews();
            SetupComplete?.Invoke(this, EventArgs.Empty);
        }

        void AddModule(ModuleBase module, List<ModuleBase> all)
        {
            if (all.Any(m => m.GetType() == module.GetType())) return;
            foreach (var t in module.RequiredModuleTypes)
                AddModule(all.FirstOrDefault(m => m.GetType() == t) ?? Modules.FirstOrDefault(m => m.GetType() == t) ?? (ModuleBase)Activator.CreateInstance(t), all);
            all.Add(module);
        }

        public IObjectSpace CreateObjectSpace()
        {
            var os = ObjectSpaceProvider.CreateObjectSpace();
            ObjectSpaceCreated?.Invoke(this, new ObjectSpaceCreatedEventArgs(os));
            return os;
        }
        /// <summary>
        /// objectType is ignored in this stub, and the single ObjectSpaceProvider serves every
        /// type; XAF uses it to pick, among several providers, the one that handles that type.
        /// </summary>
        public IObjectSpace CreateObjectSpace(Type objectType) { return CreateObjectSpace(); }

        /// <summary>Every module's UpdateDatabaseBeforeUpdateSchema, the schema update, then UpdateDatabaseAfterUpdateSchema.</summary>
        public virtual void UpdateDatabase()
        {
            using (var os = ObjectSpaceProvider.CreateUpdatingObjectSpace(false))
            {
                var updaters = Modules.SelectMany(m => m.GetModuleUpdaters(os, new Version(0, 0, 0, 0))).ToList();
                DatabaseUpdaterCreating?.Invoke(this, new DatabaseUpdaterEventArgs(updaters));
                foreach (var u in updaters) u.UpdateDatabaseBeforeUpdateSchema();
                ObjectSpaceProvider.UpdateSchema();
                foreach (var u in updaters) u.UpdateDatabaseAfterUpdateSchema();
                os.CommitChanges();
            }
        }

        /// <summary>
        /// Logon only raises LoggedOn with null logon parameters in this stub: nothing is
        /// authenticated and SecuritySystem.CurrentUser is not set, unlike XAF, which logs on
        /// through the security system first.
        /// </summary>
        public virtual void Logon() { LoggedOn?.Invoke(this, new LogonEventArgs(null)); }

        public virtual void Dispose()
        {
            foreach (var m in Modules) m.Dispose();
        }
    }

    /// <summary>The logged-on user (none unless the application sets one).</summary>
    public static partial class SecuritySystem
    {
        public static object CurrentUser { get; set; }
        public static string CurrentUserName { get { return CurrentUser?.ToString(); } }
    }
}

namespace DevExpress.ExpressApp.Updating
{
    /// <summary>A module's database update steps, run at start around the schema update.</summary>
    public class ModuleUpdater
    {
        public ModuleUpdater(IObjectSpace objectSpace, Version currentDBVersion) { ObjectSpace = objectSpace; CurrentDBVersion = currentDBVersion; }
        public IObjectSpace ObjectSpace { get; private set; }
        public Version CurrentDBVersion { get; private set; }
        public static readonly ModuleUpdater[] EmptyModuleUpdaters = new ModuleUpdater[0];
        public virtual void UpdateDatabaseBeforeUpdateSchema() { }
        public virtual void UpdateDatabaseAfterUpdateSchema() { }
    }
}
