using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IxreTro.Module.Win.WinForms {
	public class LayoutHelper {
		/// <summary>
		/// This method centers a control based on the boundary rectangle
		/// supplied, and returns the control's resulting location
		/// </summary>
		/// <param name="control">The control to center (position)</param>
		/// <param name="rect">The displayable area where the control will
		/// be centered</param>
		/// <returns>Returns where the control should be located, based
		/// on the given boundaries defined in rect</returns>
		public static Point CenterOnRectangle(Control control,
												Rectangle rect,
												bool centerHorizontally = true,
												bool centerVertically = true) {
			// Get the control's current location
			Point ctrlLoc = control.Location;

			// If caller wants to center the control horizontally, 
			// determine how to do this based on the boundary rectangle and 
			// the width of the control
			if (centerHorizontally) {
				// Uses only rect's size, not its X or Y, so the result is relative to rect's own
				// origin. For example, width 400 and control width 100 give X = 150. A wider
				// control gives a negative X.
				ctrlLoc.X = (rect.Width - control.Width) / 2;
			}

			// If the caller wants to center the control vertically, determine
			// how to do this based on the boundary rectangle and the
			// height of the control
			if (centerVertically) {
				ctrlLoc.Y = (rect.Height - control.Height) / 2;
			}

			// Return the new location
			return ctrlLoc;
		}

		public static void FitFormToWorkingArea(Form form) {
			// Restores Normal first so that the new bounds take visible effect.
			form.WindowState = FormWindowState.Normal;
			// Places the form at the working area's Location, beside a taskbar docked top or left.
			form.Left = Screen.PrimaryScreen.WorkingArea.Left;
			form.Top = Screen.PrimaryScreen.WorkingArea.Top;
			form.Width = Screen.PrimaryScreen.WorkingArea.Width;
			form.Height = Screen.PrimaryScreen.WorkingArea.Height;
		}
	}
}
