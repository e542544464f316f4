// Stand-in for DevExpress XtraEditors (outside code, not available here): forms, panels, the split
// container, the label, the button and the message box, as thin subclasses of WinForms controls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Controls;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors {
	public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
	public enum SplitFixedPanel { None, Panel1, Panel2 }
	public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

	public class XtraForm : Form {
		public XtraForm() {
			Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
			if (AppearanceObject.DefaultFont != Control.DefaultFont) Font = AppearanceObject.DefaultFont;
		}
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		/// <summary>
		/// LookAndFeel is only held in this stub and changes nothing that is drawn, unlike the
		/// library, where it chooses the skin the control paints with.
		/// </summary>
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
	}

	public class XtraUserControl : UserControl {
		public XtraUserControl() { Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
	}

	public class XtraScrollableControl : Panel {
		public XtraScrollableControl() {
			AutoScroll = true;
			Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
		}
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
	}

	/// <summary>A panel drawing a one-pixel border unless BorderStyle is NoBorder.</summary>
	public class PanelControl : Panel, ISupportInitialize {
		BorderStyles border = BorderStyles.Default;
		public PanelControl() {
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
			Appearance.Changed += (s, e) => { Appearance.ApplyTo(this); Invalidate(); };
		}
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
		public new BorderStyles BorderStyle { get => border; set { border = value; Invalidate(); } }
		public void BeginInit() { }
		public void EndInit() { }
		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			if (border == BorderStyles.NoBorder) return;
			var c = Appearance.BorderColor.IsEmpty ? SystemColors.ControlDark : Appearance.BorderColor;
			using (var pen = new Pen(c)) e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
		}
	}

	public class SplitGroupPanel : PanelControl {
		public SplitGroupPanel() { BorderStyle = BorderStyles.NoBorder; }
	}

	/// <summary>
	/// Two panels side by side (Horizontal) or stacked. SplitterPosition is the size of the fixed
	/// panel (Panel1 unless FixedPanel is Panel2); the other panel takes the rest.
	/// </summary>
	public class SplitContainerControl : Control, ISupportInitialize {
		const int SplitterSize = 5;
		bool horizontal = true; int position = 100; SplitFixedPanel fixedPanel = SplitFixedPanel.Panel1; int? dragFrom;
		public SplitContainerControl() {
			Controls.Add(Panel1);
			Controls.Add(Panel2);
		}
		public SplitGroupPanel Panel1 { get; } = new SplitGroupPanel();
		public SplitGroupPanel Panel2 { get; } = new SplitGroupPanel();
		public bool Horizontal { get => horizontal; set { horizontal = value; PerformLayout(); } }
		public bool IsSplitterFixed { get; set; }
		public int SplitterPosition { get => position; set { position = Math.Max(0, value); PerformLayout(); } }
		public SplitFixedPanel FixedPanel { get => fixedPanel; set { fixedPanel = value; PerformLayout(); } }
		public void BeginInit() { }
		/// <summary>The designer places the panels' children before it sizes the container: lay the panels out now and
		/// put the children back where the designer put them, so their anchors keep the designed margins.</summary>
		public void EndInit() {
			var placed = Panel1.Controls.Cast<Control>().Concat(Panel2.Controls.Cast<Control>()).Where(c => c.Dock == DockStyle.None).Select(c => new { c, c.Bounds }).ToList();
			LayoutPanels();
			foreach (var p in placed) p.c.Bounds = p.Bounds;
		}

		int Total => horizontal ? Width : Height;
		int Panel1Size => Math.Max(0, Math.Min(fixedPanel == SplitFixedPanel.Panel2 ? Total - SplitterSize - position : position, Total - SplitterSize));

		protected override void OnLayout(LayoutEventArgs e) { base.OnLayout(e); LayoutPanels(); }
		void LayoutPanels() {
			int p1 = Panel1Size, p2 = Math.Max(0, Total - p1 - SplitterSize);
			if (horizontal) {
				Panel1.SetBounds(0, 0, p1, Height);
				Panel2.SetBounds(p1 + SplitterSize, 0, p2, Height);
			} else {
				Panel1.SetBounds(0, 0, Width, p1);
				Panel2.SetBounds(0, p1 + SplitterSize, Width, p2);
			}
		}
		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			if (!IsSplitterFixed) dragFrom = horizontal ? e.X : e.Y;
		}
		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			if (!IsSplitterFixed) Cursor = horizontal ? Cursors.VSplit : Cursors.HSplit;
			if (dragFrom == null || e.Button != MouseButtons.Left) return;
			int delta = (horizontal ? e.X : e.Y) - dragFrom.Value;
			dragFrom += delta;
			SplitterPosition += fixedPanel == SplitFixedPanel.Panel2 ? -delta : delta;
		}
		protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); dragFrom = null; }
	}

	/// <summary>A label painting its Appearance: colours, font, image and text options.</summary>
	public class LabelControl : ControlBase {
		LabelAutoSizeMode autoSizeMode = LabelAutoSizeMode.Default;
		public LabelControl() {
			Appearance.Changed += (s, e) => { Appearance.ApplyTo(this); FitSize(); Invalidate(); };
		}
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
		public LabelAutoSizeMode AutoSizeMode { get => autoSizeMode; set { autoSizeMode = value; FitSize(); } }

		void FitSize() {
			if (autoSizeMode == LabelAutoSizeMode.None) return;
			var s = TextRenderer.MeasureText(Text ?? "", Font, autoSizeMode == LabelAutoSizeMode.Vertical ? new Size(Width, int.MaxValue) : Size.Empty,
				autoSizeMode == LabelAutoSizeMode.Vertical ? TextFormatFlags.WordBreak : TextFormatFlags.Default);
			if (autoSizeMode != LabelAutoSizeMode.Vertical) Width = s.Width;
			if (autoSizeMode != LabelAutoSizeMode.Horizontal) Height = s.Height;
		}
		protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); FitSize(); Invalidate(); }
		protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); FitSize(); }

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			var r = ClientRectangle;
			if (Appearance.Image != null) {
				var img = Appearance.Image;
				e.Graphics.DrawImage(img, Align(r, img.Size, Appearance.ImageAlign));
			}
			if (string.IsNullOrEmpty(Text)) return;
			using (var brush = new SolidBrush(ForeColor))
			using (var format = Appearance.TextOptions.GetStringFormat())
				e.Graphics.DrawString(Text, Font, brush, r, format);
		}

		internal static Rectangle Align(Rectangle r, Size s, ContentAlignment a) {
			int bit = 0;
			while (1 << bit < (int)a) bit++;
			int col = bit % 4, row = bit / 4; // ContentAlignment uses bits 0-2, 4-6, 8-10
			return new Rectangle(r.X + (r.Width - s.Width) * col / 2, r.Y + (r.Height - s.Height) * row / 2, s.Width, s.Height);
		}
	}

	public class SimpleButtonImageOptions {
		Image image; ImageLocation location;
		internal Action Changed;
		public Image Image { get => image; set { image = value; Changed?.Invoke(); } }
		/// <summary>
		/// SvgImage and AllowGlyphSkinning are stored but never read here, so an SVG image does not
		/// appear on the button, while the library's button draws it.
		/// </summary>
		public SvgImage SvgImage { get; set; }
		public ImageLocation Location { get => location; set { location = value; Changed?.Invoke(); } }
		public DefaultBoolean AllowGlyphSkinning { get; set; }
	}

	public class SimpleButton : Button {
		BorderStyles buttonStyle = BorderStyles.Default;
		public SimpleButton() {
			Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
			ImageOptions.Changed = () => {
				Image = ImageOptions.Image;
				var map = new[] { ContentAlignment.MiddleLeft, ContentAlignment.TopCenter, ContentAlignment.TopLeft, ContentAlignment.TopRight,
					ContentAlignment.MiddleCenter, ContentAlignment.MiddleLeft, ContentAlignment.MiddleRight,
					ContentAlignment.BottomCenter, ContentAlignment.BottomLeft, ContentAlignment.BottomRight };
				ImageAlign = map[(int)ImageOptions.Location];
				TextImageRelation = ImageOptions.Image == null || ImageAlign == ContentAlignment.MiddleCenter ? TextImageRelation.Overlay : TextImageRelation.ImageBeforeText;
				if (ImageAlign == ContentAlignment.MiddleRight) TextImageRelation = TextImageRelation.TextBeforeImage;
			};
		}
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
		public BorderStyles ButtonStyle {
			get => buttonStyle;
			set { buttonStyle = value; FlatStyle = value == BorderStyles.Default || value == BorderStyles.Style3D ? FlatStyle.Standard : FlatStyle.Flat; }
		}
		public bool AllowFocus { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }
	}

	public static class XtraMessageBox {
		/// <summary>
		/// Each overload forwards to the WinForms MessageBox, so the box has the system look rather
		/// than the library's skinned dialog.
		/// </summary>
		public static DialogResult Show(string text) => MessageBox.Show(text);
		public static DialogResult Show(string text, string caption) => MessageBox.Show(text, caption);
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(text, caption, buttons);
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(owner, text, caption, buttons, icon);
	}
}
