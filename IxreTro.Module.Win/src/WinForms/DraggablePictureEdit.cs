/*
 * A picture editor made draggable by DraggableExt. It holds the same drag state as DraggableLabel
 * and keeps the editor's normal painting.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using DevExpress.XtraEditors;

// https://stackoverflow.com/questions/24220595/creating-a-draggable-control-in-c-sharp-winforms
// https://www.pcreview.co.uk/forums/clip-mouse-user-control-parent-surface-t1421874.html

namespace IxreTro.Module.Win.WinForms {
	public partial class DraggablePictureEdit : PictureEdit, IDraggable {
		public DraggablePictureEdit() {
			InitializeComponent();
			// No-op callbacks let DraggableExt call the hooks before any are assigned.
			this.CustomMouseDown = (a, b, c, d, e) => { };
			this.CustomMouseMove = (a, b, c, d, e) => { };
			this.CustomMouseUp = (a, b, c, d, e) => { };
		}

		/// <summary>
		/// DragParent is the control this editor is moved onto while dragged; the Bound properties
		/// limit its top-left as fractions of that parent's size.
		/// </summary>
		public Control DragParent { get; set; }
		public int AdjustedX { get; set; }
		public int AdjustedY { get; set; }
		public double ScaledX { get; set; }
		public double ScaledY { get; set; }
		public bool Dragging { get; set; }
		public double BoundLeft { get; set; }
		public double BoundTop { get; set; }
		public double BoundRight { get; set; }
		public double BoundBottom { get; set; }
		public Point CursorOffset { get; set; }
		public CustomMouseHandler CustomMouseDown { get; set; }
		public CustomMouseHandler CustomMouseMove { get; set; }
		public CustomMouseHandler CustomMouseUp { get; set; }
		/// <summary>
		/// Explicit members route the interface's Parent, Location and mouse events to the
		/// control's own, which DraggableExt relies on to move and reparent it.
		/// </summary>
		Control IDraggable.Parent { get { return this.Parent; } set { this.Parent = value; } }
		Point IDraggable.Location { get { return this.Location; } set { this.Location = value; } }

		event MouseEventHandler IDraggable.MouseDown { add { this.MouseDown += value; } remove { this.MouseDown -= value; } }
		event MouseEventHandler IDraggable.MouseMove { add { this.MouseMove += value; } remove { this.MouseMove -= value; } }
		event MouseEventHandler IDraggable.MouseUp { add { this.MouseUp += value; } remove { this.MouseUp -= value; } }
	}
}
