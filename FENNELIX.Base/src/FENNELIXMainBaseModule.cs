/*
 * Defines the platform-independent base module. On construction it registers the LoggedInUserName
 * criteria function, and during XAF startup it adds the module's model interface extenders, a BO
 * model generator updater and a database updater. Setup stores the application in a static field
 * so that static code elsewhere can reach it through XafApplication. A minimal ModuleUpdater is
 * declared alongside.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;

using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Updating;
using DevExpress.Utils;

namespace FENNELIX.Base {
    [ToolboxTabName("XAF PowerPack")]
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Provides basic functionality for most other FENNELIX modules. Add this module to your platform independent application module.")]
    [ToolboxItem(true)]
    public sealed class FENNELIXMainBaseModule : ModuleBase {
        /// <summary>
        /// Shared across all instances; it is null until Setup has run, and each later Setup call
        /// overwrites it with the newest application.
        /// </summary>
        static XafApplication app;
        private IContainer components;
        public FENNELIXMainBaseModule() {
            InitializeComponent();            
            // Calling the empty Register method is what triggers LoggedInUserNameOperator's static
            // constructor, which performs the actual registration once per app domain.
            FENNELIX.Base.Utils.LoggedInUserNameOperator.Register();
        }

        public override IEnumerable<ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB) {
            // The updater comes from the DatabaseUpdate namespace, not from the Updater class
            // declared below in this namespace.
            ModuleUpdater updater = new DatabaseUpdate.Updater(objectSpace, versionFromDB);
            return new ModuleUpdater[] { updater };
        }
        public override void ExtendModelInterfaces(ModelInterfaceExtenders extenders) {
            base.ExtendModelInterfaces(extenders);
            // IModelListView receives two extender interfaces, here and with IXPPModelListView
            // below, so list view nodes carry the properties of both.
            extenders.Add<IModelListView, IModelListViewExtender>();
            extenders.Add<IModelColumn, IModelColumnExtender>();
            extenders.Add<IModelClass, IXPPModelClass>();
            extenders.Add<IModelMember, IXPPModelMember>();
            extenders.Add<IModelPropertyEditor, IXPPModelPropertyEditor>();
            extenders.Add<IModelListView, IXPPModelListView>();
            extenders.Add<IModelNavigationItem, IXPPModelNavigationItem>();
        }

        public override void AddGeneratorUpdaters(DevExpress.ExpressApp.Model.Core.ModelNodesGeneratorUpdaters updaters) {
            base.AddGeneratorUpdaters(updaters);
            // Lets BOModelNodesGeneratorUpdater copy PickListAttribute criteria into member nodes
            // after the BO model classes are generated.
            updaters.Add(new FENNELIX.Base.Utils.BOModelNodesGeneratorUpdater());
        }
        public override void Setup(XafApplication application) {
            app = application;
            base.Setup(application);
        }

        public static XafApplication XafApplication {
            get {
                return app;
            }
        }

        protected override void Dispose(bool disposing) {
            if( disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
        }
        #endregion

    }

    
    /// <summary>
    /// Adds no schema or data work of its own; its after-schema step only runs the base
    /// implementation.
    /// </summary>
    public class Updater : ModuleUpdater {
        public Updater(IObjectSpace os, Version currentDBVersion)
            : base(os, currentDBVersion) {
        }
      
        public override void UpdateDatabaseAfterUpdateSchema() {
            base.UpdateDatabaseAfterUpdateSchema();
            
        }

    }
}
