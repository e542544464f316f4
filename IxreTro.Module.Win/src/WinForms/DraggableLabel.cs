/*
 * A label that carries the drag state DraggableExt reads and writes, and paints itself as a
 * translucent ellipse whose fill follows the Rissklasse of a DetailPicture in its Tag.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using PririRa.BO;
using PririRa.Shared;

namespace IxreTro.Module.Win.WinForms {
	public partial class DraggableLabel : LabelControl, IDraggable {
		/// <summary>
		/// Each colour has an alpha of 192 out of 255, so whatever lies under the label shows
		/// through.
		/// </summary>
		private readonly Dictionary<Rissklasse?, Color> colorMap = new Dictionary<Rissklasse?, Color> {
			{ Rissklasse.Uebrig, Color.FromArgb(192, 242, 184, 153) },
			{ Rissklasse.Fein, Color.FromArgb(192, 217, 242, 153) },
			{ Rissklasse.Mittel, Color.FromArgb(192, 210, 153, 189) },
			{ Rissklasse.Breit, Color.FromArgb(192, 153, 211, 242) },
			{ Rissklasse.Klaffend, Color.FromArgb(192, 255, 255, 255) },
			{ Rissklasse.Unspecified, Color.FromArgb(192, 169, 67, 32) }
		};

		public DraggableLabel() {
			InitializeComponent();
			// Empty callbacks let DraggableExt invoke the hooks without null checks until a user
			// replaces them.
			this.CustomMouseDown = (a, b, c, d, e) => { };
			this.CustomMouseMove = (a, b, c, d, e) => { };
			this.CustomMouseUp = (a, b, c, d, e) => { };
		}

		public Control DragParent { get; set; }
		/// <summary>
		/// AdjustedX and AdjustedY hold pixels in the parent; ScaledX and ScaledY hold the same
		/// point as fractions of the parent's size, clamped to the Bound values.
		/// </summary>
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
		/// IDraggable declares its own Parent and Location, so these explicit members forward to
		/// the control's, letting DraggableExt move and reparent the label through the interface.
		/// </summary>
		Control IDraggable.Parent { get { return this.Parent; } set { this.Parent = value; } }
		Point IDraggable.Location { get { return this.Location; } set { this.Location = value; } }

		/// <summary>
		/// The events likewise forward subscriptions to the control's own mouse events.
		/// </summary>
		event MouseEventHandler IDraggable.MouseDown { add { this.MouseDown += value; } remove { this.MouseDown -= value; } }
		event MouseEventHandler IDraggable.MouseMove { add { this.MouseMove += value; } remove { this.MouseMove -= value; } }
		event MouseEventHandler IDraggable.MouseUp { add { this.MouseUp += value; } remove { this.MouseUp -= value; } }

		/// <summary>
		/// Draws an ellipse coloured by the Rissklasse of a DetailPicture tag, with the Klaffend colour
		/// for any other tag. Text is centred horizontally and inset 2 px top and bottom.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {
			// base.OnPaint is not called, so this drawing replaces the label's usual rendering.
			var g = e.Graphics;
			var mapped = Color.Black;
			if (this.Tag is DetailPicture) {
				mapped = colorMap[((DetailPicture)this.Tag).Rissklasse];
			} else {
				mapped = colorMap[Rissklasse.Klaffend];
			}
			using (var brush = new SolidBrush(mapped))
			using (var format = new StringFormat() { Alignment = StringAlignment.Center }) {
				g.FillEllipse(brush, this.ClientRectangle);
				g.DrawString(this.Text, this.Font, Brushes.Black,
					new RectangleF(this.ClientRectangle.X, this.ClientRectangle.Y + 2, this.ClientRectangle.Width, this.ClientRectangle.Height - 4),
					format);
			}
		}
	}
}
