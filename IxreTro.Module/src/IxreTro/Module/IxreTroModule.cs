/*
 * Defines the application's XAF module. It declares the required modules and the exported base
 * types, supplies the database updater and initializes AutoMapper from the profiles in this
 * assembly. It also applies the calculated persistent alias customization to type metadata. The
 * framework calls the constructor, Setup and CustomizeTypesInfo, and Setup must run before any
 * Mapper.Map call in SharedUtil.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.BaseImpl;
using IxreTro.Module.DatabaseUpdate;
using AutoMapper;
using DevExpress.ExpressApp.Xpo;

namespace IxreTro.Module {
	// For more typical usage scenarios, be sure to check out https://documentation.devexpress.com/eXpressAppFramework/clsDevExpressExpressAppModuleBasetopic.aspx.
	public sealed class IxreTroModule : ModuleBase {
		private IContainer components = null;

		public IxreTroModule() {
			InitializeComponent();
            // This is a static, process-wide setting, so it applies to every BaseObject, not just
            // this module's types.
            BaseObject.OidInitializationMode = OidInitializationMode.AfterConstruction;
        }
		public override IEnumerable<ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB) {
          
            // A single updater for this module, which receives the version stored in the database.
            ModuleUpdater updater = new Updater(objectSpace, versionFromDB);

            return new ModuleUpdater[] { updater };
        }

        public override void Setup(XafApplication application)
        {
			base.Setup(application);

			// The static AutoMapper API makes this configuration process-wide; the custom settings
			// import and export in SharedUtil rely on it.
			Mapper.Initialize(cfg => cfg.AddProfiles(Assembly.GetExecutingAssembly()));
		}

		public override void CustomizeTypesInfo(ITypesInfo typesInfo)
		{
			base.CustomizeTypesInfo(typesInfo);
			CalculatedPersistentAliasHelper.CustomizeTypesInfo(typesInfo);
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.AdditionalExportedTypes.Add(typeof(DevExpress.Persistent.BaseImpl.BaseObject));
			this.AdditionalExportedTypes.Add(typeof(DevExpress.Persistent.BaseImpl.HCategory));
			this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.SystemModule.SystemModule));
			this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Objects.BusinessClassLibraryCustomizationModule));
			this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.CloneObject.CloneObjectModule));
			this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.ReportsV2.ReportsModuleV2));
			this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.TreeListEditors.TreeListEditorsModuleBase));
			this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Validation.ValidationModule));
			this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.ConditionalAppearance.ConditionalAppearanceModule));
			this.RequiredModuleTypes.Add(typeof(FENNELIX.Settings.FENNELIXSettingsModule));
		}
	}
}
