/*
 * Gives the editors of a detail view a highlight background while they have focus. When activated,
 * it waits for each view item's control to be created. DevExpress BaseEdit controls get the colour
 * through their focused appearance, which is switched off while the repository item is read-only.
 * Other controls, including the inner control of a RichEditContainer, get Enter and Leave handlers
 * that swap their back colour and restore it afterwards. Deactivation removes these handlers from
 * the controls that exist at that time.
 */
using System;
using System.ComponentModel;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Editors;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.Persistent.Base;
using DevExpress.Xpo.Metadata.Helpers;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.XtraRichEdit;
using DevExpress.Xpo.DB;

using FENNELIX.Base.Win.RichEdit;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.Security;
using DevExpress.Xpo.DB.Exceptions;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.Base.General;

namespace FENNELIX.ERP.Win.Tools {
    public class HighlightPropertyEditorController: ViewController<DetailView> {
        /// <summary>
        /// Back colour saved on Enter and written back on Leave; one field serves every hooked
        /// control, relying on focus leaving one editor before it enters the next.
        /// </summary>
        private Color prevColor;
        /// <summary>
        /// Shared by all instances; the static constructor sets the default, and a new value
        /// applies to BaseEdit controls hooked afterwards and to every later Enter.
        /// </summary>
        public static Color HighlightColor { get; set; }
        static HighlightPropertyEditorController() {
            HighlightColor = Color.FromArgb(255, 253, 232);
        }
        protected override void OnActivated() {
            base.OnActivated();
            foreach(var item in View.Items) {
                item.ControlCreated += item_ControlCreated;
            }
        }
        private void item_ControlCreated(object sender, EventArgs e) {
            (sender as ViewItem).ControlCreated -= item_ControlCreated;
            var editor = sender as PropertyEditor;
            if(editor != null) {
                if(editor.Control is BaseEdit) {
                    (editor.Control as BaseEdit).Properties.AppearanceFocused.BackColor = HighlightColor;
                    // Called by hand once so the focused back colour starts in the right state
                    // before any properties-changed event is raised.
                    Properties_PropertiesChanged((editor.Control as BaseEdit).Properties, EventArgs.Empty);
                    (editor.Control as BaseEdit).Properties.PropertiesChanged += new EventHandler(Properties_PropertiesChanged);
                }
                else {
                    System.Windows.Forms.Control ctrl;
                    // A RichEditContainer wraps the RichEditControl that actually receives focus,
                    // so the handlers go on the inner control.
                    if(editor.Control is RichEditContainer) {
                        ctrl = (editor.Control as RichEditContainer).RichEditControl;
                    }
                    else {
                        ctrl = (editor.Control as System.Windows.Forms.Control);
                    }
                    ctrl.Enter += PropertyEditor_Enter;
                    ctrl.Leave += PropertyEditor_Leave;
                }
            }
        }
        private void Properties_PropertiesChanged(object sender, EventArgs e) {
            // Read-only editors keep their normal focused look and only editable ones show the
            // highlight; rerunning this on each properties change follows ReadOnly being toggled
            // at runtime.
            if((sender as RepositoryItem).ReadOnly) {
                (sender as RepositoryItem).AppearanceFocused.Options.UseBackColor = false;
            }
            else {
                (sender as RepositoryItem).AppearanceFocused.Options.UseBackColor = true;
            }
        }
        protected override void OnDeactivated() {
            foreach(var item in View.Items) {
                item.ControlCreated -= item_ControlCreated;
                var editor = item as PropertyEditor;
                if(editor != null) {
                    if(editor.Control is BaseEdit) {
                        (editor.Control as BaseEdit).Properties.PropertiesChanged -= new EventHandler(Properties_PropertiesChanged);
                    }
                    else if(editor.Control != null) {
                        System.Windows.Forms.Control ctrl = editor.Control as System.Windows.Forms.Control;
                        // Repeats the choice made in item_ControlCreated so the handlers come off
                        // the same control they were added to.
                        if(editor.Control is RichEditContainer) {
                            ctrl = (editor.Control as RichEditContainer).RichEditControl;
                        }
                        ctrl.Enter -= PropertyEditor_Enter;
                        ctrl.Leave -= PropertyEditor_Leave;
                    }
                }
            }
            base.OnDeactivated();
        }
        private void PropertyEditor_Enter(object sender, EventArgs e) {
            // For an editable rich edit control the colour lives on its active view rather than on
            // the control; a read-only rich edit control falls through to the general branch and
            // is highlighted only if enabled.
            if(sender is RichEditControl && !(sender as RichEditControl).ReadOnly) {
                prevColor  = (sender as RichEditControl).ActiveView.BackColor;
                (sender as RichEditControl).ActiveView.BackColor = HighlightColor;
            }
            else if((sender as System.Windows.Forms.Control).Enabled) {
                prevColor = (sender as System.Windows.Forms.Control).BackColor;
                (sender as System.Windows.Forms.Control).BackColor = HighlightColor;
            }
        }
        private void PropertyEditor_Leave(object sender, EventArgs e) {
            // Takes the same branch as Enter so the saved colour goes back to the surface it was
            // taken from.
            if(sender is RichEditControl && !(sender as RichEditControl).ReadOnly) {
                (sender as RichEditControl).ActiveView.BackColor = prevColor;
            }
            else {
                (sender as System.Windows.Forms.Control).BackColor = prevColor;
            }
        }
    }
}
