/*
 * Edits an integer property with a track bar. Range, tick frequency, step and labels come from
 * TrackBarSettingsAttribute on the member, or default to 0 to 100 in steps of 10 with two labels.
 * Clicking the bar outside the mark hot zone, or dragging from inside it, sets the value to the
 * nearest multiple of SmallChange. The mouse handlers are removed again in Dispose.
 */
using System;
using DevExpress.ExpressApp.Model;
using DevExpress.XtraEditors;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.DC;
using FENNELIX.Utils.Misc;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.ViewInfo;

namespace FENNELIX.Base.Win.PropertyEditors {

    [PropertyEditor(typeof(int), false)]
    public class TrackBarPropertyEditor : WinPropertyEditor {
        private TrackBarControl control;
        public TrackBarPropertyEditor(Type objectType, IModelMemberViewItem info)
            : base(objectType, info) {
        }
        protected override void OnAllowEditChanged() {
            base.OnAllowEditChanged();
            if(control != null) {
                control.Enabled = AllowEdit;
            }
        }
        protected override object CreateControlCore() {
            control = new TrackBarControl();
            control.EditValueChanged += control_EditValueChanged;
            control.Properties.MouseDown+=new MouseEventHandler(Properties_MouseDown);
            control.Properties.MouseMove += new MouseEventHandler(Properties_MouseMove);

            control.MaximumSize = control.MinimumSize;
            control.Properties.AllowFocused = false;
            control.Properties.ShowValueToolTip = true;
            control.Properties.ShowLabelsForHiddenTicks = true;
            control.Properties.ShowLabels = true;
            // Binds the property through EditValue.
            ControlBindingProperty = "EditValue";
            // Without the attribute, labels are placed at the minimum and maximum only, shown as
            // plain numbers.
            int labelCount = 2;
            string labelFormat = "{0}";
            TrackBarSettingsAttribute settings = MemberInfo.FindAttribute<TrackBarSettingsAttribute>();
            if(settings != null) {
                control.Properties.Maximum = settings.Max;
                control.Properties.Minimum = settings.Min;
                control.Properties.TickFrequency = settings.TickFrequency;
                control.Properties.LargeChange = settings.Interval;
                control.Properties.SmallChange = settings.Interval;
                labelCount = settings.LabelCount;
                labelFormat = settings.LabelFormat;
            }else {
                control.Properties.Maximum = 100;
                control.Properties.Minimum = 0;
                control.Properties.TickFrequency = 10;
                control.Properties.LargeChange = 10;
                control.Properties.SmallChange = 10;
            }
            // With two labels the divisor is 1, so the step is the whole range and labels fall on
            // the ends. Math.Round rounds halves to even: range 100 with 5 labels gives step 25
            // and labels 0, 25, 50, 75, 100, but range 10 with 5 labels gives 2.5, rounded to 2,
            // and six labels 0 to 10. A zero range still gets step 1 and one label, and when the
            // range is not a multiple of the step the last label falls short of the maximum.
            if(labelCount >= 2) {
                int range = control.Properties.Maximum - control.Properties.Minimum;
                int step = Math.Max(1, Convert.ToInt32(Math.Round(Convert.ToDouble(range)/(labelCount == 2 ? 1 : labelCount-1),0)));
                for(int i=control.Properties.Minimum; i<=control.Properties.Maximum; i+=step) {
                    control.Properties.Labels.Add(new TrackBarLabel(string.Format(labelFormat, i), i));
                }
            }
            return control;
        }

        void Properties_MouseDown(object sender, MouseEventArgs e) {
            DXMouseEventArgs dxMouseEventArgs = DXMouseEventArgs.GetMouseArgs(e);
            if(e.Button == MouseButtons.Left) {
                TrackBarViewInfo trackViewInfo = control.GetViewInfo() as TrackBarViewInfo;
                // A left click outside the mark hot zone jumps straight to the clicked position
                // instead of moving by LargeChange.
                if(trackViewInfo.HotInfo.HitTest != EditHitTest.MarkHotZone) {
                    int newValue = trackViewInfo.ValueFromPoint(trackViewInfo.ControlToClient(e.Location));
                    // Rounds to the nearest multiple of SmallChange counted from zero, not from
                    // Minimum: with SmallChange 10, 34 becomes 30 and 35 becomes 40. With Minimum
                    // 5, a click at 17 gives 20.
                    if((newValue % control.Properties.SmallChange) * 2 < control.Properties.SmallChange) {
                        control.Value = newValue - (newValue % control.Properties.SmallChange);
                    }
                    else {
                        control.Value = newValue - (newValue % control.Properties.SmallChange) + control.Properties.SmallChange;
                    }
                    // Marks the click as handled so the control does not apply its own change.
                    dxMouseEventArgs.Handled = true;
                }
            }
        }
        void Properties_MouseMove(object sender, MouseEventArgs e) {
            DXMouseEventArgs dxMouseEventArgs = DXMouseEventArgs.GetMouseArgs(e);
            if(dxMouseEventArgs.Button == MouseButtons.Left) {
                TrackBarViewInfo trackViewInfo = control.GetViewInfo() as TrackBarViewInfo;
                // Only a drag that began in the mark hot zone is snapped, using the same rounding
                // as a click.
                if(trackViewInfo.PressedInfo.HitTest == EditHitTest.MarkHotZone) {
                    int newValue = trackViewInfo.ValueFromPoint(trackViewInfo.ControlToClient(e.Location));
                    if((newValue % control.Properties.SmallChange) * 2 < control.Properties.SmallChange) {
                        control.Value = newValue - (newValue % control.Properties.SmallChange);
                    }
                    else {
                        control.Value = newValue - (newValue % control.Properties.SmallChange) + control.Properties.SmallChange;
                    }
                    dxMouseEventArgs.Handled = true;
                }
            }
        }

        void control_EditValueChanged(object sender, EventArgs e) { 
        }

        protected override void Dispose(bool disposing) {            
            // Removes the handlers attached in CreateControlCore; Properties is checked before its
            // events are touched.
            if(control != null) {
                control.EditValueChanged -= control_EditValueChanged;
                if(control.Properties != null) {
                    control.Properties.MouseDown -= Properties_MouseDown;
                    control.Properties.MouseMove -= Properties_MouseMove;
                }
            }
            base.Dispose(disposing);
        }

    }
}
