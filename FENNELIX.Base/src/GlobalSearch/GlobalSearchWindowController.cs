/*
 * Main-window controller that registers the GlobalSearch action with the CtrlF shortcut. Each
 * activation replaces the static GlobalSearchController.Instance with one built from the current
 * application. The controller switches itself off when no class is searchable.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Model;

namespace FENNELIX.Base.GlobalSearch {
    public class GlobalSearchWindowController : WindowController {
        public GlobalSearchWindowController() {
            InitializeComponent();
            RegisterActions(openGlobalSearchAction);
        }

        protected override void OnActivated() {
            base.OnActivated();
            GlobalSearchController.Instance = new GlobalSearchController(Application);
            Active["HasSearchableClasses"] = GlobalSearchController.Instance.Active;
        }

        protected override void OnDeactivated() {
            base.OnDeactivated();
        }

        private void openGlobalSearchAction_Execute(object sender, SimpleActionExecuteEventArgs e) {
            DisplaySearchWindow();
        }

        /// <summary>
        /// Executing the action does nothing but call this method. Its body here is empty, so a
        /// derived controller overrides it to show the search window.
        /// </summary>
        protected virtual void DisplaySearchWindow() {

        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.openGlobalSearchAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // openGlobalSearchAction
            // 
            openGlobalSearchAction.Caption = "Global Search";
            openGlobalSearchAction.Category = "Search";
            openGlobalSearchAction.ConfirmationMessage = null;
            openGlobalSearchAction.Id = "GlobalSearch";
            openGlobalSearchAction.ImageName = "GlobalSearch";
            openGlobalSearchAction.QuickAccess = true;
            openGlobalSearchAction.Shortcut = "CtrlF";
            openGlobalSearchAction.ToolTip = "Allows a full text search over several data types at the same time.";
            openGlobalSearchAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.openGlobalSearchAction_Execute);

            base.TargetWindowType = WindowType.Main;
        }

        private System.ComponentModel.IContainer components = null;

        private DevExpress.ExpressApp.Actions.SimpleAction openGlobalSearchAction;
    }

}
