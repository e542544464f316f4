// Stand-in for DevExpress.Utils and DevExpress.LookAndFeel (outside code, not available here):
// appearance settings, alignment enums, mouse args and the transition manager the WinForms code uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils {
	public enum DefaultBoolean { True, False, Default }
	public enum HorzAlignment { Default, Near, Center, Far }
	public enum VertAlignment { Default, Top, Center, Bottom }
	public enum WordWrap { Default, Wrap, NoWrap }
	public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }

	[AttributeUsage(AttributeTargets.Class)]
	public class ToolboxTabNameAttribute : Attribute {
		public ToolboxTabNameAttribute(string tabName) { TabName = tabName; }
		public string TabName { get; }
	}

	public class AppearanceOptions {
		public bool UseBackColor { get; set; }
		public bool UseForeColor { get; set; }
		public bool UseFont { get; set; }
		public bool UseBorderColor { get; set; }
		public bool UseTextOptions { get; set; }
		public bool UseImage { get; set; }
	}

	public class TextOptions {
		HorzAlignment h; VertAlignment v; WordWrap w; Trimming t;
		internal Action Changed;
		public HorzAlignment HAlignment { get => h; set { h = value; Changed?.Invoke(); } }
		public VertAlignment VAlignment { get => v; set { v = value; Changed?.Invoke(); } }
		public WordWrap WordWrap { get => w; set { w = value; Changed?.Invoke(); } }
		public Trimming Trimming { get => t; set { t = value; Changed?.Invoke(); } }

		/// <summary>The format that draws text as these options say (Default: near/top, wrapped).</summary>
		public StringFormat GetStringFormat(HorzAlignment defH = HorzAlignment.Near, VertAlignment defV = VertAlignment.Top) {
			StringAlignment A(int i) => i == 2 ? StringAlignment.Center : i == 3 ? StringAlignment.Far : StringAlignment.Near;
			var f = new StringFormat {
				Alignment = A((int)(h == HorzAlignment.Default ? defH : h)),
				LineAlignment = A((int)(v == VertAlignment.Default ? defV : v)),
				Trimming = t == Trimming.Default ? StringTrimming.None : (StringTrimming)((int)t - 1)
			};
			if (w == WordWrap.NoWrap) f.FormatFlags |= StringFormatFlags.NoWrap;
			return f;
		}
	}

	/// <summary>Colours, font, image and text options of a control; Changed tells the owner to repaint.</summary>
	public class AppearanceObject {
		public static Font DefaultFont { get; set; } = Control.DefaultFont;
		Color back, fore, border; Font font; Image image; FontStyle delta;
		ContentAlignment imageAlign = ContentAlignment.MiddleCenter;
		public AppearanceObject() { TextOptions.Changed = OnChanged; }
		public event EventHandler Changed;
		public AppearanceOptions Options { get; } = new AppearanceOptions();
		public TextOptions TextOptions { get; } = new TextOptions();
		public Color BackColor { get => back; set { back = value; Options.UseBackColor = true; OnChanged(); } }
		public Color ForeColor { get => fore; set { fore = value; Options.UseForeColor = true; OnChanged(); } }
		public Color BorderColor { get => border; set { border = value; Options.UseBorderColor = true; OnChanged(); } }
		public Font Font { get => font; set { font = value; Options.UseFont = true; OnChanged(); } }
		public FontStyle FontStyleDelta { get => delta; set { delta = value; OnChanged(); } }
		public Image Image { get => image; set { image = value; Options.UseImage = true; OnChanged(); } }
		public ContentAlignment ImageAlign { get => imageAlign; set { imageAlign = value; OnChanged(); } }
		void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

		/// <summary>The font to draw with: the set font (or the given one) with FontStyleDelta added.</summary>
		public Font GetFont(Font fallback) {
			var f = font ?? fallback ?? DefaultFont;
			return delta == FontStyle.Regular || (f.Style & delta) == delta ? f : new Font(f, f.Style | delta);
		}

		/// <summary>Copies the set font and colours onto a WinForms control.</summary>
		public void ApplyTo(Control c) {
			if (font != null || delta != FontStyle.Regular) c.Font = GetFont(c.Font);
			if (!fore.IsEmpty) c.ForeColor = fore;
			if (!back.IsEmpty)
				try { c.BackColor = back; } catch (ArgumentException) { } // control without transparent background
		}
	}

	public class DXMouseEventArgs : MouseEventArgs {
		public DXMouseEventArgs(MouseEventArgs e) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { }
		public bool Handled { get; set; }
		public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e) => e as DXMouseEventArgs ?? new DXMouseEventArgs(e);
	}
}

namespace DevExpress.Utils.Svg {
	/// <summary>A vector image from a resource; it is kept but not drawn here.</summary>
	[Serializable]
	/// <summary>An SVG picture, kept as its text (it is not drawn).</summary>
	public class SvgImage {
		public SvgImage(System.IO.Stream stream) { Text = new System.IO.StreamReader(stream).ReadToEnd(); }
		public string Text { get; }
	}
}

namespace DevExpress.Utils.Controls {
	/// <summary>Base of the self-drawn controls: double buffered and able to be transparent.</summary>
	public class ControlBase : Control {
		public ControlBase() {
			SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
		}

		/// <summary>Paints the control and its child controls into the bitmap (Mono's own leaves the children out).</summary>
		public new void DrawToBitmap(Bitmap bitmap, Rectangle targetBounds) {
			using (var g = Graphics.FromImage(bitmap)) {
				g.SetClip(targetBounds);
				g.TranslateTransform(targetBounds.X, targetBounds.Y);
				PaintTree(this, g);
			}
		}
		void PaintTree(Control c, Graphics g) {
			using (var e = new PaintEventArgs(g, new Rectangle(Point.Empty, c.Size))) {
				if (c.BackColor.A == 255) InvokePaintBackground(c, e);
				InvokePaint(c, e);
			}
			for (int i = c.Controls.Count - 1; i >= 0; i--) { // back to front
				var child = c.Controls[i];
				if (!child.Visible) continue;
				var state = g.Save();
				g.TranslateTransform(child.Left, child.Top);
				g.IntersectClip(new Rectangle(Point.Empty, child.Size));
				PaintTree(child, g);
				g.Restore(state);
			}
		}
	}
}

namespace DevExpress.Utils.Animation {
	public class BaseTransition { }
	public class SlideFadeTransition : BaseTransition { }
	public class Transition {
		public Control Control { get; set; }
		public BaseTransition TransitionType { get; set; }
		public DefaultBoolean ShowWaitingIndicator { get; set; }
	}

	/// <summary>Shows the change of a control at once: there is no animation here.</summary>
	public class TransitionManager : Component {
		Control current;
		public TransitionManager() { }
		public TransitionManager(IContainer container) { container?.Add(this); }
		public int FrameCount { get; set; }
		public List<Transition> Transitions { get; } = new List<Transition>();
		public void StartTransition(Control control) { current = control; control?.SuspendLayout(); }
		public void EndTransition() {
			if (current == null) return;
			current.ResumeLayout();
			current.Invalidate();
			current = null;
		}
	}
}

namespace DevExpress.LookAndFeel {
	public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }
	public class UserLookAndFeel {
		public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;
		public bool UseDefaultLookAndFeel { get; set; } = true;
		public string SkinName { get; set; }
	}
}

// Namespaces the project imports without calling anything in them.
namespace DevExpress.Utils.Serializing { internal static class NamespaceAnchor { } }
namespace DevExpress.Utils.Win { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraEditors.Customization.Images { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraBars.Ribbon.Customization { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraBars.Docking { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraLayout { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraLayout.Utils { internal static class NamespaceAnchor { } }
