/*
 * Lets any IDraggable control be dragged within its DragParent. MakeDraggable stores the bounds
 * and hooks the mouse events. Mouse-down moves the control onto DragParent and records the grab
 * point, mouse-move repositions it from clamped fractional coordinates, and mouse-up reports the
 * final position. The previous parent and location stay in static fields for UndoDrag.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

// https://stackoverflow.com/questions/24220595/creating-a-draggable-control-in-c-sharp-winforms
// https://www.pcreview.co.uk/forums/clip-mouse-user-control-parent-surface-t1421874.html

namespace IxreTro.Module.Win.WinForms {
	public static class DraggableExt {
		/// <summary>
		/// One pair is shared by every draggable control, so only the most recent reparenting can
		/// be undone.
		/// </summary>
		private static Control oldParent;
		private static Point oldLocation;

		/// <summary>
		/// Turns the cursor into the control's top-left as a fraction of the parent's size, clamps
		/// it to the bounds, and scales it back to pixels. Example: parent 1000×500, cursor (5,
		/// 260), offset (10, 10) gives -0.005 and 0.5; the -0.005 clamps to a left bound of 0, so
		/// AdjustedX is 0 and AdjustedY is 250.
		/// </summary>
		static void UpdateClippedMouseCoordinates(IDraggable control) {
			var pos = control.Parent.PointToClient(Cursor.Position);
			var delta = new Point(pos.X - control.CursorOffset.X, pos.Y - control.CursorOffset.Y);
			control.ScaledX = (double)delta.X / control.Parent.Width;
			control.ScaledY = (double)delta.Y / control.Parent.Height;

			// Left and right clipping ...
			if (control.ScaledX < control.BoundLeft) control.ScaledX = control.BoundLeft;
			else if (control.ScaledX > control.BoundRight) control.ScaledX = control.BoundRight;

			// Top and bottom clipping ...
			if (control.ScaledY < control.BoundTop) control.ScaledY = control.BoundTop;
			else if (control.ScaledY > control.BoundBottom) control.ScaledY = control.BoundBottom;

			control.AdjustedX = (int)(control.ScaledX * control.Parent.Width);
			control.AdjustedY = (int)(control.ScaledY * control.Parent.Height);
		}

		private static void ChangeParent(Control control, Control newParent, Point? newClientLocation = null) {
			if (control.Parent is DevExpress.XtraEditors.XtraScrollableControl && control.Parent.Parent is ControlReel) {
				var reel = (ControlReel)control.Parent.Parent;
				if (reel.IsLast((DevExpress.Utils.Controls.ControlBase)control)) reel.AppendDummy();

			}
			// Going through screen coordinates keeps the control visually in place when it changes
			// parent.
			var screenPos = control.Parent.PointToScreen(control.Location);
			control.Parent = newParent;
			if (newClientLocation.HasValue) control.Location = newClientLocation.Value;
			else control.Location = newParent.PointToClient(screenPos);
			control.BringToFront();
		}
		public static void Draggable_MouseDown(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Left) {
				var draggable = (IDraggable)sender;
				var ctrl = (Control)sender;

				draggable.Dragging = true;
				// This is the grab point inside the control; subtracting it later keeps the
				// control from jumping so that its corner sits under the cursor.
				draggable.CursorOffset = e.Location;

				// Reparenting must come before the coordinate update, which measures against the
				// control's current parent.
				if (draggable.Parent != draggable.DragParent) {
					oldLocation = draggable.Location;
					oldParent = draggable.Parent;
					ChangeParent(ctrl, draggable.DragParent);
				}
				UpdateClippedMouseCoordinates(draggable);
				draggable.CustomMouseDown(sender, draggable.AdjustedX, draggable.AdjustedY, draggable.ScaledX, draggable.ScaledY);
			}
		}

		public static void Draggable_MouseMove(object sender, MouseEventArgs e) {
			var draggable = (IDraggable)sender;
			if (draggable.Dragging == false) return;

			UpdateClippedMouseCoordinates(draggable);
			draggable.Location = new Point(draggable.AdjustedX, draggable.AdjustedY);

			draggable.CustomMouseMove(sender, draggable.AdjustedX, draggable.AdjustedY, draggable.ScaledX, draggable.ScaledY);
		}

		public static void Draggable_MouseUp(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Left) {
				var draggable = (IDraggable)sender;

				UpdateClippedMouseCoordinates(draggable);
				draggable.CustomMouseUp(sender, draggable.AdjustedX, draggable.AdjustedY, draggable.ScaledX, draggable.ScaledY);
				// Dragging is cleared after the callback, so the handler still sees it as true.
				draggable.Dragging = false;
			}
		}

		public static void MakeDraggable(this IDraggable control, double boundLeft = 0, double boundTop = 0, double boundRight = 0.98, double boundBottom = 0.98) {
			control.BoundLeft = boundLeft;
			control.BoundTop = boundTop;
			control.BoundRight = boundRight;
			control.BoundBottom = boundBottom;
			control.MouseDown += Draggable_MouseDown;
			control.MouseMove += Draggable_MouseMove;
			control.MouseUp += Draggable_MouseUp;
		}

		public static void UndoDrag(this IDraggable control) {
			if (oldParent != null && control.Parent != oldParent) {
				ChangeParent((Control)control, oldParent, oldLocation);
				oldParent = null;
			}
		}
	}
}
