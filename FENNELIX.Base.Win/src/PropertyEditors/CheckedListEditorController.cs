/*
 * Wires CheckedListEditor instances inside detail views to their lookup data. After the view's
 * controls exist, and again on each change of the current object, every list property editor whose
 * list view uses CheckedListEditor gets a frame and a new lookup collection source built for the
 * current object. Editors whose list view is not built yet are handled through their
 * ControlCreated event. A one-shot timer later hides the toolbar of each such editor's frame.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.SystemModule;


namespace FENNELIX.Base.Win.PropertyEditors {
    public class CheckedListEditorController : ViewController {
        private IContainer components;

        public CheckedListEditorController() {
            InitializeComponent();
            RegisterActions(components);
        }
        protected override void OnActivated() {
            base.OnActivated();
        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            View.CurrentObjectChanged += new EventHandler(View_CurrentObjectChanged);
            SupplyEditorsWithInfos();
            // The 1 ms timer defers the toolbar change until after the current UI message
            // handling; each tick disables the timer and then disposes it, so it acts once.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 1;
            t.Tick += new EventHandler(t_Tick);
            t.Enabled = true;
        }

        void View_CurrentObjectChanged(object sender, EventArgs e) {
            SupplyEditorsWithInfos();
        }

        private void SupplyEditorsWithInfos() {
            // The cast relies on the controller being limited to detail views in
            // InitializeComponent.
            IList<ListPropertyEditor> lpes = (View as DetailView).GetItems<ListPropertyEditor>();
            foreach(ListPropertyEditor lpe in lpes) {
                if(lpe.ListView != null && lpe.ListView.Editor != null) {
                    if(lpe.ListView.Editor is CheckedListEditor) {
                        PrepareCheckedListEditor(lpe);
                    }
                }
                else {
                    // Removing before adding keeps a single subscription when this runs again on a
                    // later current object change.
                    lpe.ControlCreated -= new EventHandler<EventArgs>(lpe_ControlCreated);
                    lpe.ControlCreated += new EventHandler<EventArgs>(lpe_ControlCreated);
                }
            }
        }

        void lpe_ControlCreated(object sender, EventArgs e) {
            ListPropertyEditor lpe = ((ListPropertyEditor)sender);
            if(lpe.ListView.Editor is CheckedListEditor) {
                PrepareCheckedListEditor(lpe);
            }
        }

        private void PrepareCheckedListEditor(ListPropertyEditor lpe) {
            // A new lookup source is built for each current object. The editor's setter disposes
            // the old one and refreshes, and Frame is set first because Refresh reads the link
            // action from it.
            LookupEditorHelper helper = new LookupEditorHelper(Application, ObjectSpace, lpe.ListView.ObjectTypeInfo, lpe.Model);
            CollectionSourceBase lookupCollectionSource = helper.CreateCollectionSource(View.CurrentObject);
            (lpe.ListView.Editor as CheckedListEditor).Frame = lpe.Frame;
            (lpe.ListView.Editor as CheckedListEditor).LookupCollectionSource = lookupCollectionSource;
        }

        void t_Tick(object sender, EventArgs e) {
            // View is null once the controller has left its view, so the timer is disposed without
            // touching editors.
            if(View == null) {
                (sender as System.Windows.Forms.Timer).Dispose();
                return;
            }
            (sender as System.Windows.Forms.Timer).Enabled = false;
            IList<ListPropertyEditor> lpes = (View as DetailView).GetItems<ListPropertyEditor>();
            foreach(ListPropertyEditor lpe in lpes.Where(i=>i.ListView != null && i.ListView.Editor != null)) {
                if(lpe.ListView.Editor is CheckedListEditor) {
                    ToolbarVisibilityController toolbarVisibilityController = lpe.Frame.GetController<ToolbarVisibilityController>();
                    toolbarVisibilityController.SetToolbarVisibility(false);
                }
            }
            (sender as System.Windows.Forms.Timer).Dispose();
        }

        protected override void OnDeactivated() {
            // Detaches the handler added in OnViewControlsCreated.
            View.CurrentObjectChanged -= new EventHandler(View_CurrentObjectChanged);
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            this.TargetViewType = ViewType.DetailView;
            this.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
        }
    }
}
