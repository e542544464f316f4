/*
 * Adds an extra button to lookup editors in detail views for opening the selected object. After
 * the view's controls are created, every LookupPropertyEditor except those bound to PickListItem
 * gets the button, either at once or, if its control does not exist yet, once ControlCreated
 * fires. Clicking the button sends Ctrl+Shift+Enter to the lookup editor, so opening the object
 * depends on how the editor handles that key.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Win.Templates.ActionItems;
using DevExpress.Utils;
using DevExpress.Utils.Controls;
using DevExpress.Utils.Win;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Customization;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Customization.Images;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;

namespace FENNELIX.Base.Win {
    public class OpenObjectViaLookupButtonController : ViewController {
        private IContainer components;
        public OpenObjectViaLookupButtonController() {
            InitializeComponent();
            RegisterActions(components);
            TargetViewType = ViewType.DetailView;
        }
        void OpenObjectViaLookupButtonController_ViewControlsCreated(object sender, EventArgs e) {
            foreach(LookupPropertyEditor propertyEditor in ((DetailView) View).GetItems<LookupPropertyEditor>()) {
                // PickListItem lookups are left without the button.
                if(propertyEditor.MemberInfo.MemberType != typeof(FENNELIX.Base.Helpers.PickListItem)) {
                    if(propertyEditor.Control != null) {
                        TreatPropertyEditor(propertyEditor);
                    }
                    else {
                        // Deferred editors are finished in winPropertyEditor_ControlCreated;
                        // OnDeactivated removes this subscription.
                        propertyEditor.ControlCreated += winPropertyEditor_ControlCreated;
                    }
                }
            }
        }
        protected override void OnDeactivated() {
            foreach(LookupPropertyEditor propertyEditor in ((DetailView) View).GetItems<LookupPropertyEditor>()) {
                propertyEditor.ControlCreated -= winPropertyEditor_ControlCreated;
            }
            base.OnDeactivated();
        }
        private void TreatPropertyEditor(LookupPropertyEditor winPropertyEditor) {
            // The as-cast in winPropertyEditor_ControlCreated yields null for any other sender;
            // returning avoids dereferencing it.
            if(winPropertyEditor == null) {
                return;
            }
            // Uses the predefined Close glyph; the "OpenObject" tag is what Control_ButtonClick
            // checks to tell this button from the editor's own buttons.
            EditorButton openObjectButton = new EditorButton(ButtonPredefines.Close);
            openObjectButton.Tag = "OpenObject";
            openObjectButton.ToolTip = "Opens details of the selected object";
            winPropertyEditor.Control.Properties.Buttons.Add(openObjectButton);
            winPropertyEditor.Control.ButtonClick += new ButtonPressedEventHandler(Control_ButtonClick);
        }
        private void winPropertyEditor_ControlCreated(object sender, EventArgs e) {
            TreatPropertyEditor(sender as LookupPropertyEditor);
        }
        private void Control_ButtonClick(object sender, ButtonPressedEventArgs e) {
            // Only the button added in TreatPropertyEditor matches; the editor's own buttons are
            // left to their normal handling.
            if((string) e.Button.Tag == "OpenObject") {
                // Enter combined with Shift and Control as one key value, passed to SendKey as if
                // typed.
                System.Windows.Forms.KeyEventArgs args = new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Enter | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control);
                (sender as LookupEdit).SendKey(args);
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
            this.ViewControlsCreated += OpenObjectViaLookupButtonController_ViewControlsCreated;
        }
        #endregion
    }
}
