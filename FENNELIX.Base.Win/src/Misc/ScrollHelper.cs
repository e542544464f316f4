/*
 * Makes mouse-wheel input anywhere inside an XtraScrollableControl scroll that container by one
 * page per notch. Enabling hooks VisibleChanged and runs the handler once. Each run selects the
 * container and reattaches the wheel handler to every child nested in it at that moment; disabling
 * detaches both.
 */
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace FENNELIX.Base.Win.Misc {
    public class ScrollHelper {
        private XtraScrollableControl scrollableControl;
        public ScrollHelper(XtraScrollableControl scrollableControl) {
            this.scrollableControl = scrollableControl;
        }
        public void EnableScrollOnMouseWheel() {
            scrollableControl.VisibleChanged += OnVisibleChanged;
            OnVisibleChanged(this, null);
        }
        void OnVisibleChanged(object sender, System.EventArgs e) {
            scrollableControl.Select();
            // Removing first keeps each control at one handler across repeated visibility changes,
            // since removing an absent handler does nothing.
            UnsubscribeFromMouseWheel(scrollableControl.Controls);
            SubscribeToMouseWheel(scrollableControl.Controls);
        }
        void SubscribeToMouseWheel(Control.ControlCollection controls) {
            foreach(Control c in controls) {
                c.MouseWheel += OnMouseWheel;
                SubscribeToMouseWheel(c.Controls);
            }
        }
        void UnsubscribeFromMouseWheel(Control.ControlCollection controls) {
            foreach(Control c in controls) {
                c.MouseWheel -= OnMouseWheel;
                UnsubscribeFromMouseWheel(c.Controls);
            }
        }
        void OnMouseWheel(object sender, MouseEventArgs e) {
            // Marks the event handled so the child under the cursor does not scroll itself as
            // well.
            DXMouseEventArgs.GetMouseArgs(e).Handled = true;
            int value = scrollableControl.VerticalScroll.Value;
            int largeChange = scrollableControl.VerticalScroll.LargeChange;
            if(e.Delta < 0) scrollableControl.VerticalScroll.Value += scrollableControl.VerticalScroll.LargeChange;
            else {
                // Clamps upward scrolling at the top: Value 30 with LargeChange 100 goes to 0
                // instead of -70. A downward notch adds a full LargeChange whatever the Delta
                // size.
                if(value < largeChange) scrollableControl.VerticalScroll.Value = 0;
                else scrollableControl.VerticalScroll.Value -= largeChange;
            }
        }
        public void DisableScrollOnMouseWheel() {
            scrollableControl.VisibleChanged -= OnVisibleChanged;
            UnsubscribeFromMouseWheel(scrollableControl.Controls);
        }
    }
}
