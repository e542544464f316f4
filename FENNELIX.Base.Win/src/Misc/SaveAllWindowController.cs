/*
 * Provides a main-window "Save All" action that commits every modified root object view it has
 * tracked. It also prefixes window captions with "* " while their view has unsaved changes. Root
 * object views are recorded in a static list as the application creates them and removed when they
 * close, so all instances share the list. The main window's view is saved first, then each tracked
 * view; a validation failure shows the failing view and ends the run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using System.Windows.Forms;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Validation;

namespace FENNELIX.Base.Win.Misc {
    public class SaveAllWindowController : WindowController {
        private IContainer components;
        private SimpleAction saveAllAction;

        public SaveAllWindowController() {
            InitializeComponent();
            RegisterActions(components);
        }
        /// <summary>
        /// Static so that every instance sees views recorded while any instance is active; entries
        /// enter in ViewCreated and leave in WhenViewClosed.
        /// </summary>
        static List<ObjectView> views = new List<ObjectView>();
        protected override void OnActivated() {
            base.OnActivated();
            Application.ViewCreated += SaveAllWindowController_ViewCreated;
            Application.ViewShown += SaveAllWindowController_ViewShown;
        }
        protected override void OnDeactivated() {
            Application.ViewCreated -= SaveAllWindowController_ViewCreated;
            Application.ViewShown -= SaveAllWindowController_ViewShown;
            base.OnDeactivated();
        }
        void SaveAllWindowController_ViewShown(object sender, ViewShownEventArgs e) {
            WindowTemplateController ctrl = e.TargetFrame.GetController<WindowTemplateController>();
            if(ctrl != null) {
                // Each shown view's frame gets the caption hook; ctrl_Disposed removes it again
                // when the template controller goes away.
                ctrl.CustomizeWindowCaption += ctrl_CustomizeWindowCaption;
                ctrl.Disposed += ctrl_Disposed;
            }
        }
        void ctrl_Disposed(object sender, EventArgs e) {
            try {
                if(sender is WindowTemplateController) {
                    (sender as WindowTemplateController).CustomizeWindowCaption -= ctrl_CustomizeWindowCaption;
                }
            }
            catch { }
        }
        void ctrl_CustomizeWindowCaption(object sender, CustomizeWindowCaptionEventArgs e) {
            try {
                WindowController ctrl = sender as WindowController;
                // A missing frame or view leaves the caption unchanged; "Orders" becomes "*
                // Orders" while the object space is modified.
                if(ctrl != null && ctrl.Frame != null && ctrl.Frame.View != null && ctrl.Frame.View.ObjectSpace.IsModified) {
                    e.WindowCaption.Text = "* " + e.WindowCaption.Text;
                }
            }
            catch { }
        }
        void SaveAllWindowController_ViewCreated(object sender, ViewCreatedEventArgs e) {
            // The Contains check keeps a view from being added, and its Closed handler attached,
            // twice.
            if((e.View is ObjectView) && e.View.IsRoot && !views.Contains(e.View)) {
                views.Add((ObjectView)e.View);
                ((ObjectView)e.View).Closed += WhenViewClosed;
            }
        }
        void WhenViewClosed(object sender, EventArgs e) {
            ObjectView view = sender as ObjectView;
            if(view != null) {
                views.Remove(view);
                view.Closed -= WhenViewClosed;
            }
        }

        void saveAllAction_Execute(object sender, SimpleActionExecuteEventArgs e) {
            if(Application.MainWindow.View is ObjectView) {
                // Saved first only when it is also tracked; after a successful commit IsModified
                // is false, so the loop below skips it.
                if(Application.MainWindow.View.ObjectSpace.IsModified && views.Contains(Application.MainWindow.View as ObjectView)) {
                    SaveChangesInView(Application.MainWindow.View as ObjectView);
                }
            }
            foreach(var view in views) {
                if(view.ObjectSpace != null && view.ObjectSpace.IsModified) {
                    SaveChangesInView(view);
                }
            }
        }

        void SaveChangesInView(ObjectView objectView) {
            try {
                objectView.ObjectSpace.CommitChanges();
            }
            catch(ValidationException err) {
                // Shows the view holding invalid data before rethrowing; the exception leaves
                // saveAllAction_Execute, so views later in the list stay unsaved.
                ShowViewParameters svp = new ShowViewParameters(objectView);
                ShowViewSource svs = new ShowViewSource(null, null);

                Application.ShowViewStrategy.ShowView(svp, svs);

                throw err;
            }
        }

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.saveAllAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // saveAllAction
            // 
            this.saveAllAction.Caption = "Save All";
            this.saveAllAction.Category = "Tools";
            this.saveAllAction.ConfirmationMessage = null;
            this.saveAllAction.Id = "SaveAll";
            this.saveAllAction.ImageName = "SaveAll";
            this.saveAllAction.QuickAccess = true;
            this.saveAllAction.Shortcut = "CtrlShiftS";
            this.saveAllAction.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.saveAllAction.ToolTip = "Saves unsabed changes across all open windows/tabs.";
            this.saveAllAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.saveAllAction_Execute);
            // 
            // SaveAllWindowController
            // 
            this.TargetWindowType = DevExpress.ExpressApp.WindowType.Main;

        }
        #endregion
    }
}
