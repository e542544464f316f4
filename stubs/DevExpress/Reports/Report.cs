// Stand-in for DevExpress XtraReports (outside code, not available here): a report is a tree of bands
// and controls placed in hundredths of an inch. Controls take values from the data through
// ExpressionBindings (criteria-like expressions such as "[Title] + ' ' + [Number]") or DataBindings
// (a data member path); CreateDocument (ReportEngine.cs) turns the report into pages.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI {
	public enum ImageSizeMode { Normal, StretchImage, ZoomImage, AutoSize, CenterImage, Squeeze }
	public enum PageBreak { None, BeforeBand, AfterBand }
	public enum LineDirection { Horizontal, Vertical }
	public enum PageInfo { None, Number, NumberOfTotal, DateTime }

	/// <summary>Marks a property that the XML layout does not store (derived from others or set at run time).</summary>
	[AttributeUsage(AttributeTargets.Property)]
	internal sealed class NoLayoutAttribute : Attribute { }

	public class ExpressionBinding {
		public ExpressionBinding() { }
		public ExpressionBinding(string propertyName, string expression) : this("BeforePrint", propertyName, expression) { }
		public ExpressionBinding(string eventName, string propertyName, string expression) { EventName = eventName; PropertyName = propertyName; Expression = expression; }
		public string EventName { get; set; } = "BeforePrint";
		public string PropertyName { get; set; }
		public string Expression { get; set; }
	}
	public class ExpressionBindingCollection : Collection<ExpressionBinding> {
		public void AddRange(ExpressionBinding[] bindings) { foreach (var b in bindings) Add(b); }
	}

	public class XRBinding {
		public XRBinding(string propertyName, object dataSource, string dataMember, string formatString = null) {
			PropertyName = propertyName; DataSource = dataSource; DataMember = dataMember; FormatString = formatString;
		}
		public string PropertyName { get; }
		public object DataSource { get; }
		public string DataMember { get; }
		public string FormatString { get; set; }
	}
	public class XRBindingCollection : Collection<XRBinding> {
		public XRBinding Add(string propertyName, object dataSource, string dataMember, string formatString = null) {
			var b = new XRBinding(propertyName, dataSource, dataMember, formatString);
			Add(b);
			return b;
		}
	}

	public class XRControlCollection : Collection<XRControl> {
		readonly XRControl owner;
		internal XRControlCollection(XRControl owner) { this.owner = owner; }
		protected override void InsertItem(int index, XRControl item) { item.SetParent(owner); base.InsertItem(index, item); }
		protected override void SetItem(int index, XRControl item) { item.SetParent(owner); base.SetItem(index, item); }
		protected override void RemoveItem(int index) { this[index].SetParent(null); base.RemoveItem(index); }
		public void AddRange(XRControl[] controls) { foreach (var c in controls) Add(c); }
	}

	public class BandCollection : Collection<Band> {
		readonly XtraReportBase owner;
		internal BandCollection(XtraReportBase owner) { this.owner = owner; }
		protected override void InsertItem(int index, Band item) { item.SetParent(owner); base.InsertItem(index, item); }
		protected override void RemoveItem(int index) { this[index].SetParent(null); base.RemoveItem(index); }
		public void AddRange(Band[] bands) { foreach (var b in bands) Add(b); }
	}

	public class XRControl : Component {
		static readonly Font defaultFont = new Font("Arial", 9.75f);
		XRControl parent;
		public XRControl() { Controls = new XRControlCollection(this); }
		internal void SetParent(XRControl p) => parent = p;

		public string Name { get; set; }
		public virtual string Text { get; set; } = "";
		public PointF LocationF { get; set; }
		public virtual SizeF SizeF { get; set; } = new SizeF(100, 23);
		[NoLayout] public float LeftF { get => LocationF.X; set => LocationF = new PointF(value, LocationF.Y); }
		[NoLayout] public float TopF { get => LocationF.Y; set => LocationF = new PointF(LocationF.X, value); }
		[NoLayout] public float WidthF { get => SizeF.Width; set => SizeF = new SizeF(value, SizeF.Height); }
		[NoLayout] public float HeightF { get => SizeF.Height; set => SizeF = new SizeF(SizeF.Width, value); }
		[NoLayout] public RectangleF BoundsF { get => new RectangleF(LocationF, SizeF); set { LocationF = value.Location; SizeF = value.Size; } }
		[NoLayout] public float RightF => LeftF + WidthF;
		/// <summary>The font; null takes the parent's.</summary>
		public Font Font { get; set; }
		public Color ForeColor { get; set; }
		public Color BackColor { get; set; }
		public Color BorderColor { get; set; }
		public BorderSide Borders { get; set; }
		public float BorderWidth { get; set; } = 1;
		public PaddingInfo Padding { get; set; }
		public TextAlignment TextAlignment { get; set; } = TextAlignment.TopLeft;
		public bool Visible { get; set; } = true;
		public bool CanGrow { get; set; } = true;
		public bool WordWrap { get; set; } = true;
		public bool Multiline { get; set; }
		/// <summary>Text of a document bookmark pointing at the page where the control is printed.</summary>
		public string Bookmark { get; set; }
		public string TextFormatString { get; set; }
		[NoLayout] public object Tag { get; set; }
		[NoLayout] public XRControl Parent => parent;
		[NoLayout] public XRControlCollection Controls { get; }
		[NoLayout] public ExpressionBindingCollection ExpressionBindings { get; } = new ExpressionBindingCollection();
		[NoLayout] public XRBindingCollection DataBindings { get; } = new XRBindingCollection();
		/// <summary>The report or detail report this control belongs to.</summary>
		[NoLayout] public XtraReportBase Report => parent as XtraReportBase ?? parent?.Report;
		[NoLayout] public XtraReport RootReport => this as XtraReport ?? parent?.RootReport;

		/// <summary>Raised before the control is printed for a data row; Cancel leaves it out.</summary>
		public event PrintEventHandler BeforePrint;
		internal void RaiseBeforePrint(PrintEventArgs e) => BeforePrint?.Invoke(this, e);
		internal Font EffectiveFont => Font ?? parent?.EffectiveFont ?? defaultFont;
		internal Color EffectiveForeColor => !ForeColor.IsEmpty ? ForeColor : parent?.EffectiveForeColor ?? Color.Black;
	}

	public class XRLabel : XRControl { }
	public class XRTableCell : XRLabel { }
	public class XRPageInfo : XRLabel {
		/// <summary>What to print; TextFormatString formats it ({0} = page number, {1} = page count).</summary>
		public PageInfo PageInfo { get; set; } = PageInfo.NumberOfTotal;
	}
	public class XRPictureBox : XRControl {
		public Image Image { get; set; }
		public ImageSizeMode Sizing { get; set; } = ImageSizeMode.ZoomImage;
	}
	public class XRLine : XRControl {
		public float LineWidth { get; set; } = 1;
		public LineDirection LineDirection { get; set; }
	}
	/// <summary>Rows stacked from the top; each row's cells side by side, as wide as their WidthF.</summary>
	public class XRTable : XRControl {
		[NoLayout] public XRControlCollection Rows => Controls;
	}
	public class XRTableRow : XRControl {
		[NoLayout] public XRControlCollection Cells => Controls;
	}

	public abstract class Band : XRControl {
		protected Band() { SizeF = new SizeF(0, 100); }
		public PageBreak PageBreak { get; set; }
	}
	public class TopMarginBand : Band { }
	public class BottomMarginBand : Band { }
	public class ReportHeaderBand : Band { }
	public class ReportFooterBand : Band { }
	public class PageHeaderBand : Band { }
	public class PageFooterBand : Band { }
	public class DetailBand : Band { }

	/// <summary>Bands printed for a list of data rows: DataSource, or DataMember of the parent's row.</summary>
	public abstract class XtraReportBase : Band {
		protected XtraReportBase() { Bands = new BandCollection(this); }
		[NoLayout] public BandCollection Bands { get; }
		[NoLayout] public object DataSource { get; set; }
		public string DataMember { get; set; }
		internal object CurrentRow;
		public virtual object GetCurrentRow() => CurrentRow;
	}

	/// <summary>A nested report printed for each row of its parent, over the list DataMember names.</summary>
	public class DetailReportBand : XtraReportBase { }

	public partial class XtraReport : XtraReportBase, ISupportInitialize {
		int pageWidth = 827, pageHeight = 1169;
		public XtraReport() { SizeF = SizeF.Empty; }
		public Margins Margins { get; set; } = new Margins(100, 100, 100, 100);
		public int PageWidth { get => pageWidth; set => pageWidth = value; }
		public int PageHeight { get => pageHeight; set => pageHeight = value; }
		[NoLayout] public PaperKind PaperKind {
			get => pageWidth == 850 && pageHeight == 1100 ? PaperKind.Letter : pageWidth == 583 ? PaperKind.A5 : PaperKind.A4;
			set {
				if (value == PaperKind.Letter) { pageWidth = 850; pageHeight = 1100; }
				else if (value == PaperKind.A5) { pageWidth = 583; pageHeight = 827; }
				else if (value == PaperKind.A4) { pageWidth = 827; pageHeight = 1169; }
			}
		}
		public bool Landscape { get; set; }
		public string Version { get; set; }
		public string DisplayName { get; set; }
		[NoLayout] public PrintingSystemBase PrintingSystem { get; } = new PrintingSystem();
		[NoLayout] public ExportOptions ExportOptions => PrintingSystem.ExportOptions;
		/// <summary>The pages made by CreateDocument, with pages added or inserted since.</summary>
		[NoLayout] public PageList Pages => PrintingSystem.Pages;
		public void BeginInit() { }
		public void EndInit() { }

		XtraReport adoptedBy; // set when LoadLayoutFromXml took this report's bands into another report
		public override object GetCurrentRow() => adoptedBy != null ? adoptedBy.GetCurrentRow() : base.GetCurrentRow();
	}
}
