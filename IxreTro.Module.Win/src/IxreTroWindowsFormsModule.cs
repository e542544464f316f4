/*
 * Windows Forms module for the XAF application: its constructor runs the designer setup, which
 * registers the shared module and the platform modules for system, reports, tree list and
 * validation. It returns no database updaters, and its Setup adds nothing beyond the base call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Updating;
using IxreTro.Module;
using DevExpress.Xpo;

namespace IxreTro.Module.Win {
    [ToolboxItemFilter("Xaf.Platform.Win")]
    public sealed partial class IxreTroWindowsFormsModule : ModuleBase {
        public IxreTroWindowsFormsModule() {
            InitializeComponent();
        }
        public override IEnumerable<ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB) {
            return ModuleUpdater.EmptyModuleUpdaters;
        }
        public override void Setup(XafApplication application) {
            base.Setup(application);
        }
    }
}
