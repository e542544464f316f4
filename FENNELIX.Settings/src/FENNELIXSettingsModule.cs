/*
 * Registers the settings module with the XAF application. It keeps the shared AppSettingsManager
 * for the application's data layer told of the machine name, the logged-on user and that user's
 * role names. Setting uses these values to choose overrides, so they affect every read made after
 * logon. The module requires the conditional appearance module, which applies the Appearance rules
 * on Setting that show or hide override fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base.Security;
using FENNELIX.Settings.DatabaseUpdate;
using DevExpress.ExpressApp.Model.NodeGenerators;

namespace FENNELIX.Settings
{
    public sealed class FENNELIXSettingsModule : ModuleBase
    {
        private IContainer components = null;

        public FENNELIXSettingsModule()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Returns a single Updater, which only calls the base update steps.
        /// </summary>
        public override IEnumerable<ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB)
        {
            ModuleUpdater updater = new Updater(objectSpace, versionFromDB);
            return new ModuleUpdater[] { updater };
        }
        public override void Setup(XafApplication application)
        {
            // Manage various aspects of the application UI and behavior at the module level.
            application.DatabaseUpdaterCreating += application_DatabaseUpdaterCreating;
            // This handler unsubscribes itself on its first call, so it runs only once.
            application.ObjectSpaceCreated += application_ObjectSpaceCreated;
            application.SetupComplete += application_SetupComplete;
            base.Setup(application);

            // Logon and logoff handlers are attached after base.Setup and keep the manager's user
            // and roles current.
            application.LoggedOn += application_LoggedOn;
            application.LoggedOff += application_LoggedOff;
        }

        /// <summary>
        /// Creates an object space only to reach its session's data layer. The manager for that
        /// layer then receives Environment.MachineName, which machine overrides match against.
        /// </summary>
        private void application_SetupComplete(object sender, EventArgs e)
        {
            AppSettingsManager.GetInstance(
                ((XPObjectSpace)(sender as XafApplication)
                .ObjectSpaceProvider
                .CreateObjectSpace()).Session.DataLayer
                ).CurrentMachineName = Environment.MachineName;
        }

        private void application_ObjectSpaceCreated(object sender, ObjectSpaceCreatedEventArgs e)
        {
            (sender as XafApplication).ObjectSpaceCreated -= application_ObjectSpaceCreated;
        }

        private void application_DatabaseUpdaterCreating(object sender, DatabaseUpdaterEventArgs e)
        {

        }
        /// <summary>
        /// Setting finds its manager through its own session's data layer, so only settings on this
        /// provider's layer see the user name and roles set here.
        /// </summary>
        private void application_LoggedOn(object sender, LogonEventArgs e)
        {
            var dataLayer = (((XPObjectSpaceProvider)(sender as XafApplication)
                            .ObjectSpaceProvider)
                            .DataLayer);
            var manager = AppSettingsManager.GetInstance(dataLayer);
            manager.CurrentUserName = SecuritySystem.CurrentUserName;


            // Roles are assigned only for users that implement IUserWithRoles. For any other user,
            // CurrentRoleNames keeps its previous value.
            if (SecuritySystem.CurrentUser is IUserWithRoles)
                manager.CurrentRoleNames =
                    (SecuritySystem.CurrentUser as IUserWithRoles).Roles.Select(i => i.Name).ToArray();
        }
        /// <summary>
        /// Clearing user and roles makes later lookups fall back to machine overrides or to the
        /// root value.
        /// </summary>
        private void application_LoggedOff(object sender, EventArgs e)
        {
            var dataLayer = (((XPObjectSpaceProvider)(sender as XafApplication)
                            .ObjectSpaceProvider)
                            .DataLayer);
            var manager = AppSettingsManager.GetInstance(dataLayer);
            manager.CurrentUserName = null;
            manager.CurrentRoleNames = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds ConditionalAppearanceModule so that the Appearance attributes on Setting take
        /// effect.
        /// </summary>
        private void InitializeComponent()
        {
            this.RequiredModuleTypes.Add(typeof(ConditionalAppearanceModule));
        }
    }
}
