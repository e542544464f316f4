/*
 * User control that lays out equally sized controls in one scrollable column or row, keeping them
 * in insertion order. Init must run before Add because it sets the geometry and creates the list.
 * Add places each control in the slot computed from the count so far and forwards its Click to
 * OnControlClicked. Other helpers scroll, find the control nearest a screen point, and test
 * whether a control is at either end or a drag direction there is negligible. An optional
 * transparent label can be appended as a trailing placeholder and removed again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Controls;
using DevExpress.XtraEditors;

namespace IxreTro.Module.Win.WinForms {
    public partial class ControlReel : XtraUserControl {

        private bool vertical;
        private int firstElementX;
        private int firstElementY;
        private int elementWidth;
        private int elementHeight;
        private int padding;

        /// <summary>
        /// List order matches slot order, and numElements tracks its count.
        /// </summary>
        private List<ControlBase> controls;
        private ControlBase dummy;
        private int numElements = 0;

        /// <summary>
        /// The empty default handler lets Control_Click raise the event without a null check.
        /// </summary>
        public event EventHandler OnControlClicked = (a, b) => { };

        public ControlReel() {
            InitializeComponent();
        }
        /// <summary>
        /// The slots follow from these values. For example, firstElementY 10, elementHeight 50 and
        /// padding 5 place vertical slots at y = 10, 65 and 120. Each call starts a new, empty
        /// list.
        /// </summary>
        public void Init(int firstElementX, int firstElementY, int elementWidth, int elementHeight, int padding, bool vertical = true) {
            this.firstElementX = firstElementX;
            this.firstElementY = firstElementY;
            this.elementWidth = elementWidth;
            this.elementHeight = elementHeight;
            this.padding = padding;
            this.vertical = vertical;

            this.controls = new List<ControlBase>();
        }
        /// <summary>
        /// The offset between the starts of consecutive slots along the layout axis.
        /// </summary>
        public double ElementDistance {
            get {
                if (vertical) {
                    return this.elementHeight + padding;
                } else {
                    return this.elementWidth + padding;
                }
            }
        }
        public void AppendDummy() {
            var lbl = new LabelControl() {
                AutoSizeMode = LabelAutoSizeMode.Horizontal,
                Width = this.elementWidth,
                Height = this.elementHeight,
                Appearance = {
                    BorderColor = Color.Transparent,
                    BackColor = Color.Transparent
                }
            };
            this.Add(lbl);
            this.dummy = lbl;
        }
        /// <summary>
        /// Decrementing the count lets the next Add reuse the freed slot. Later controls are not
        /// moved, so this lines up only when the dummy is the last element.
        /// </summary>
        public void RemoveDummy() {
            if (this.dummy != null) {
                this.scrollable.Controls.Remove(this.dummy);
                controls.Remove(this.dummy);
                this.dummy.Dispose();
                this.dummy = null;
                numElements--;
            }
        }
        public void SetScrollPosition(Point position) {
            this.scrollable.AutoScrollPosition = position;
        }
        /// <summary>
        /// Uses a coordinate far past any expected content to reach the end of the axis.
        /// </summary>
        public void ScrollToEnd() {
            if (vertical)
                this.SetScrollPosition(new Point(0, 1000000));
            else
                this.SetScrollPosition(new Point(1000000, 0));
        }
        /// <summary>
        /// Scrolls only when the control lies partly outside the visible area, then centres it.
        /// -AutoScrollPosition is the current offset, and Top is relative to the view. For example,
        /// with an offset of 200, Top 350, view height 300 and elementHeight 50, the target is 200
        /// + 350 - 125 = 425.
        /// </summary>
        public void ScrollToControl(ControlBase control) {
            if (vertical) {
                if (control.Bottom > this.scrollable.Height || control.Top < 0)
                    this.SetScrollPosition(new Point(0, -scrollable.AutoScrollPosition.Y + control.Top - (scrollable.Height - this.elementHeight) / 2));
            } else {
                if (control.Right > this.scrollable.Width || control.Left < 0)
                    this.SetScrollPosition(new Point(-scrollable.AutoScrollPosition.X + control.Left - (scrollable.Width - this.elementWidth) / 2, 0));
            }
        }
        /// <summary>
        /// The slot index is the current count, so the third control added goes to index 2.
        /// </summary>
        public void Add(ControlBase control) {
            int x, y;
            if (vertical) {
                x = firstElementX;
                y = firstElementY + numElements * (elementHeight + padding);
            } else {
                x = firstElementX + numElements * (elementWidth + padding);
                y = firstElementY;
            }
            this.scrollable.Controls.Add(control);
            control.Size = new Size(elementWidth, elementHeight);
            control.Location = new Point(x, y);
            control.Click += this.Control_Click;
            this.controls.Add(control);
            numElements++;
        }
        /// <summary>
        /// Controls are detached and unhooked but not disposed, so the caller still owns them.
        /// </summary>
        public void Clear() {
            foreach (ControlBase c in controls) {
                c.Click -= this.Control_Click;
                this.scrollable.Controls.Remove(c);
            }
            controls.Clear();
            numElements = 0;
        }
        private void Control_Click(object sender, EventArgs e) {
            this.OnControlClicked(sender, e);
        }
        public ControlBase GetControl(int index) {
            return this.controls[index];
        }
        public List<ControlBase> GetAllControls() {
            return this.controls;
        }
        /// <summary>
        /// Measures the Euclidean distance from the point to the control's centre; the half sizes
        /// use integer division.
        /// </summary>
        private double DistanceToControl(Point clientCoords, ControlBase control) {
            double xDistance = control.Left + control.Width / 2 - clientCoords.X;
            double yDistance = control.Top + control.Height / 2 - clientCoords.Y;
            return Math.Sqrt(Math.Pow(xDistance, 2) + Math.Pow(yDistance, 2));
        }
        /// <summary>
        /// Converts the point into the scrollable area's client coordinates, where control
        /// locations live. Ties keep the earlier control. The result is null for an empty list, or
        /// for one whose only control is excluded.
        /// </summary>
        public ControlBase GetClosest(Point screenCoords, ControlBase excluding = null) {
            Point clientCoords = this.scrollable.PointToClient(screenCoords);
            double minDistance = 1000000, currentDistance;
            ControlBase closest = null;
            foreach (var control in controls) {
                if (excluding != null && control == excluding)
                    continue;
                currentDistance = DistanceToControl(clientCoords, control);
                if (currentDistance < minDistance) {
                    closest = control;
                    minDistance = currentDistance;
                }
            }
            return closest;
        }
        public bool IsExtremal(ControlBase control) {
            Debug.Assert(this.controls.Contains(control));
            // A single control is both first and last, so it counts as extremal.
            return control == this.controls[0] || control == this.controls.Last();
        }
        public bool IsLast(ControlBase control) {
            Debug.Assert(this.controls.Contains(control));
            return control == this.controls.Last();
        }
        private Rectangle DefaultControlRect(int index) {
            Rectangle rect;
            if (vertical) {
                rect = new Rectangle(firstElementX, firstElementY + index * (padding + elementHeight), elementWidth, elementHeight);
            } else {
                rect = new Rectangle(firstElementX + index * (padding + elementWidth), firstElementY, elementWidth, elementHeight);
            }
            return rect;
        }
        /// <summary>
        /// Only bit flags on end controls count. In a column, bit 1 counts on the first control and
        /// bit 4 on the last; in a row, bit 8 counts on the first and bit 2 on the last. A lone
        /// control matches either bit.
        /// </summary>
        public bool IsNegligibleDrag(ControlBase control, int direction) {
            Debug.Assert(this.controls.Contains(control));
            if (vertical) {
                if (control == this.controls[0] && (direction & 1) != 0)
                    return true;
                if (control == this.controls.Last() && (direction & 4) != 0)
                    return true;
            } else {
                if (control == this.controls[0] && (direction & 8) != 0)
                    return true;
                if (control == this.controls.Last() && (direction & 2) != 0)
                    return true;
            }
            return false;
        }
    }
}
