/*
 * Edits a TimeSpan property, or a DateTime property, with a time-of-day control. In TimeSpan mode
 * the control holds today's date plus the span and writes back only TimeOfDay: a span of 1:30
 * shows as 01:30 and reads back as 1:30, while a span of 26:00 shows as 02:00 on the next day and
 * is written back as 2:00. In DateTime mode the value passes through unchanged, date included.
 */
using System;
using DevExpress.ExpressApp.Model;
using System.Windows.Forms;
using DevExpress.ExpressApp.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.ExpressApp.Win.Editors;

namespace FENNELIX.Base.Win.PropertyEditors {
    /// <summary>
    /// Default editor for TimeSpan members; for DateTime it must be chosen in the model.
    /// </summary>
    [PropertyEditorAttribute(typeof(TimeSpan), true)]
	[PropertyEditorAttribute(typeof(DateTime), false)]
    public class TimeSpanPropertyEditor : WinPropertyEditor {

        private TimeEdit control;
        bool dateMode;
        public TimeSpanPropertyEditor(Type objectType, IModelMemberViewItem info)
            : base(objectType, info) {
            dateMode = MemberInfo.MemberType == typeof(DateTime);
        }
        protected override void OnAllowEditChanged() {
            base.OnAllowEditChanged();
            if(control != null) {
                control.Enabled = AllowEdit;
            }
        }
        protected override object CreateControlCore() {
            control = new TimeEdit();
            // Starts at today's midnight until ReadValueCore loads the property value.
            control.EditValue = DateTime.Now.Date;
            // The standard short time pattern of the current culture is used for both input and
            // display.
            control.Properties.Mask.EditMask = "t";
            control.Properties.Mask.UseMaskAsDisplayFormat = true;
            control.Properties.TimeEditStyle = TimeEditStyle.TouchUI;
            control.Properties.EditValueChanged += new EventHandler(Properties_EditValueChanged);
            return control;
        }
        /// <summary>
        /// Each edit is written to the property at once, but only while editing is allowed.
        /// </summary>
        private void Properties_EditValueChanged(object sender, EventArgs e) {
            if(!AllowEdit) {
                return;
            }
            OnControlValueChanged();
            if(control.EditValue != null) {
                if(dateMode) {
                    PropertyValue = (DateTime)control.EditValue;
                } else {
                    PropertyValue = ((DateTime)control.EditValue).TimeOfDay;
                }
            }
            else {
                PropertyValue = null;
            }
        }
        protected override void ReadValueCore() {
            // The handler is detached while the value is loaded so that filling the control does
            // not write back to the property.
            control.Properties.EditValueChanged -= new EventHandler(Properties_EditValueChanged);
            OnAllowEditChanged();
            if(PropertyValue != null) {
                if(dateMode) {
                    control.EditValue = (DateTime)PropertyValue;
                }
                else {
                    control.EditValue = DateTime.Now.Date.Add((TimeSpan)PropertyValue);
                }
            }
            else {
                control.EditValue = null;
            }
            control.Properties.EditValueChanged += new EventHandler(Properties_EditValueChanged);
        }
        /// <summary>
        /// Uses the same conversion as the change handler, so a null control value clears the
        /// property.
        /// </summary>
        protected override void WriteValueCore() {
            if(control.EditValue != null) {
                if(dateMode) {
                    PropertyValue = (DateTime)control.EditValue;
                }else {
                    PropertyValue = ((DateTime)control.EditValue).TimeOfDay;
                }
            }else{
                PropertyValue = null;
            }
        }
    }
}
