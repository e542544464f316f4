/*
 * Builds protocol reports by merging the pages of stored report layouts, and draws numbered flags
 * onto pictures. GenerateProtocolReport renders a blank base report. Then, for each section
 * enabled in CustomSettings, it loads the layout whose Oid is in reportMap, binds it to the
 * protocol or to per-object picture collections, renders it and appends its pages. A table of
 * contents is then built from the bookmarks of the gathered pages and inserted after the title and
 * imprint pages, and watermarks are placed on those pages. ImageWithFlags works on its own: it
 * renders one picture with a label per detail picture into an 800×600 bitmap.
 */
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.ExpressApp.ReportsV2.Win;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraReports.UI;
using IxreTro.Module.Win.WinForms;
using PririRa.BO;
using PririRa.Shared;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace IxreTro.Module.Win.Reports {
	/// <summary>
	/// Handle report file related tasks for CiS application, see IReportUtil class for more
	/// </summary>
	public class ReportUtil : PririRa.Shared.IReportUtil {
		/// <summary>
		/// Size of the bitmap ImageWithFlags renders; flag positions are scaled against it.
		/// </summary>
		const int BMPWIDTH = 800, BMPHEIGHT = 600;
		private static ReportUtil _Instance;
		private CustomSettings settings;
		/// <summary>
		/// Singlton design here
		/// </summary>
		public static ReportUtil Instance {
			get {
				// The instance is created on first access, and later calls return the same one.
				if (_Instance == null) {
					_Instance = new ReportUtil();
				}
				return _Instance;
			}
		}
		/// <summary>
		/// Hide the default constructor for singlton
		/// </summary>
		private ReportUtil() { }
		/// <summary>
		/// Generator Protocol report for a given Protocol BO, a set of CiS settings and a map between ReportSection and ReportDataV2.Oid (for simple retrival purpose)
		/// </summary>
		#region IReportUtil Members
		public XtraReport GenerateProtocolReport(Protocol prot, CustomSettings settings, Dictionary<ReportSection, Guid> reportMap) {
			this.settings = settings;
			// Counts the pages in front of the table of contents: 2 for the title section and 1
			// for the imprint, e.g. both active gives 3. It decides where InsertTOC places its
			// page and which page gets the imprint watermark.
			int extraPageCount = 0;
			BlankReport repMain = new BlankReport();
			repMain.ExportOptions.Pdf.Compressed = true;
			repMain.ExportOptions.Pdf.ConvertImagesToJpeg = true;
			repMain.ExportOptions.Pdf.ImageQuality = PdfJpegImageQuality.Medium;
			repMain.Name = DisplayReportName(prot);
			repMain.DataSource = new[] { prot };
			repMain.CreateDocument();
			var dsMain = repMain.DataSource;
			// The protocol's session must be a UnitOfWork, or this cast throws.
			var uow = (UnitOfWork)prot.Session;
			if (settings.IsTitelblattActive) {
				// Each enabled section must have an entry in reportMap, since the indexer throws
				// KeyNotFoundException for a missing key.
				AppendReport(uow, reportMap[ReportSection.Titelblatt], repMain, dsMain);
				extraPageCount += 2;
			}
			if (settings.IsImpressumActive) {
				AppendReport(uow, reportMap[ReportSection.Impressum], repMain, dsMain);
				extraPageCount += 1;
			}
			if (settings.IsInformationsseiteActive) {
				AppendReport(uow, reportMap[ReportSection.Informationsseite], repMain, dsMain);
			}
			if (settings.IsZustandsprotokollActive) {
				// Appends one rendered copy of this layout per active object that has pictures,
				// each bound to that object's pictures.
				AppendZustandsprotokolle(reportMap[ReportSection.Zustandsprotokoll], prot, repMain);
			}
			if (settings.IsSchlussbemerkungActive) {
				AppendReport(uow, reportMap[ReportSection.Schlussbemerkung], repMain, dsMain);
			}
			if (settings.IsZusatzbilderReportActive) {
				// Skipped when the protocol has no additional pictures.
				if (prot.AdditionalPictures.Count > 0) {
					AppendReport(uow, reportMap[ReportSection.ZusatzbilderReport], repMain, dsMain);
				}
			}
			// Runs after all sections are appended, so the bookmarks it reads cover every appended
			// page.
			if (settings.IsTOCActive)
				InsertTOC(reportMap[ReportSection.TOC], prot, repMain, extraPageCount);
			if (settings.IsTitelblattActive && settings.IsWatermarkTitelblattActive) {
				repMain.Pages[0].AssignWatermark(CreateTitelblattWatermark(settings));
			}
			if (settings.IsImpressumActive && settings.IsWatermarkImpressumActive) {
				// The imprint watermark goes on page extraPageCount − 1: with both sections active
				// that is index 2, and with only the imprint active it is index 0.
				repMain.Pages[extraPageCount - 1].AssignWatermark(CreateImpressumWatermark(settings));
			}
			repMain.PrintingSystem.ContinuousPageNumbering = true;
			return repMain;
		}
		public void ForceLoadAllImages(Protocol prot) {
		}
		public void ForceLoadImages(IEnumerable<PictureBase> pics) {
		}
		public string DisplayReportName(Protocol prot) {
			// Joins commission name, protocol name, the object's short name and its description,
			// in that order, with an en dash; the result becomes the report's Name.
			return new[] {prot.Commission.Bezeichnung, prot.Bezeichnung, prot.Objekt.Kurzbezeichnung, DisplayObjektBezeichnung(prot)}
						.ConcatWithDelimiter(" – ");
		}
		public string DisplayObjektBezeichnung(Protocol prot) {
			// Trims the text and turns line breaks into ", ", e.g. "Haus\r\nNord" becomes "Haus,
			// Nord"; a null Bezeichnung returns null.
			return prot.Objekt.Bezeichnung?.Trim().Replace(Environment.NewLine, ", ");
		}
		private static List<string> GetActiveZustandsprotokolleNames(Protocol prot) {
			List<string> activeZPs = new List<string>();
			// Selects the public instance properties of Protocol whose names start with
			// IsZustandsprotokolle; each must hold a bool, or the cast of its value throws.
			var zpProperties = typeof(Protocol).GetProperties(BindingFlags.Public | BindingFlags.Instance).
							   Where(p => p.Name.StartsWith("IsZustandsprotokolle"));
			foreach (var zpProp in zpProperties) {
				bool isActive = (bool)zpProp.GetValue(prot);
				if (isActive) {
					// The XafDisplayName text is what the pictures' Objekt values are compared
					// with; a property without that attribute adds null.
					var zpName = zpProp.GetCustomAttribute<DevExpress.ExpressApp.DC.XafDisplayNameAttribute>()?.DisplayName;
					activeZPs.Add(zpName);
				}
			}
			// The two free-text objects are listed by property name, not by their text, so their
			// pictures are matched on these names.
			if (!string.IsNullOrEmpty(prot.AnderesObjekt)) {
				activeZPs.Add(nameof(prot.AnderesObjekt));
			}
			if (!string.IsNullOrEmpty(prot.AnderesObjekt2)) {
				activeZPs.Add(nameof(prot.AnderesObjekt2));
			}
			return activeZPs;
		}
		#endregion
		#region private members for import
		private void AppendZustandsprotokolle(Guid reportOid, Protocol prot, BlankReport rep) {
			List<string> activeZPNames = GetActiveZustandsprotokolleNames(prot);
			foreach (var zp in activeZPNames) {
				// Pictures of this protocol whose Objekt equals the name, ordered by Number; the
				// query runs again on Count, First and each later enumeration.
				var zpPicsForItem = from p in prot.Pictures
									where p.Protocol == prot && p.Objekt == zp
									orderby p.Number
									select p;
				// An object with no pictures produces no pages.
				if (zpPicsForItem.Count() > 0) {
					var zpcollection = new ZustandsprotokollCollection {
						ObjektDisplayName = zpPicsForItem.First().ObjektDisplayName(),
						Pictures = zpPicsForItem,
						SectionTitle = "Zustandsprotokolle " + zp,
						PrintLegende = prot.PrintLegende,
						ErstellerString = prot.ErstellerString()
					};
					var uow = (UnitOfWork)prot.Session;
					// The collection is wrapped in a one-element array to serve as the layout's
					// data source.
					AppendReport(uow, reportOid, rep, new[] { zpcollection });
				}
			}
		}
		private static void InsertTOC(Guid reportOid, Protocol prot, BlankReport rep, int tocPage) {
			var ds = new TOCDataSource();
			ds.Protocol = prot;
			StringBuilder sb = new StringBuilder();
			// Bookmarks are read from the pages rendered so far, before the table of contents page
			// itself is inserted.
			foreach (BookmarkNode item in rep.PrintingSystem.Document.BookmarkNodes) {
				sb.AppendFormat("{0}: {1}\r\n", item.Text, item.PageIndex);
				var sec = new TOCSection();
				sec.Title = item.Text;
				// The printed page number is the zero-based PageIndex plus 2, e.g. index 3 prints
				// as 5.
				sec.PageNo = item.PageIndex + 2;
				ds.Sections.Add(sec);
			}
			var uow = (UnitOfWork)prot.Session;
			XtraReport tocRep = GetXtraReportByReportDataV2Oid(uow, reportOid);
			tocRep.DataSource = new[] { ds };
			tocRep.CreateDocument();
			// Only the first page of the rendered table of contents is inserted, at index tocPage.
			rep.Pages.Insert(tocPage, tocRep.Pages[0]);
		}
		private DevExpress.XtraPrinting.Drawing.PageWatermark CreateTitelblattWatermark(CustomSettings settings) {
			var wm = new DevExpress.XtraPrinting.Drawing.PageWatermark();
			var imgPath = SharedUtil.GetClientAssetFile(settings, "WatermarkTitelblatt.png");
			// Image.FromFile throws if the client's asset file does not exist.
			wm.Image = Image.FromFile(imgPath);
			wm.ImageViewMode = ImageViewMode.Zoom;
			wm.ImageAlign = settings.WatermarkTitelblattAlignment;
			return wm;
		}
		private DevExpress.XtraPrinting.Drawing.PageWatermark CreateImpressumWatermark(CustomSettings settings) {
			var wm = new DevExpress.XtraPrinting.Drawing.PageWatermark();
			var imgPath = SharedUtil.GetClientAssetFile(settings, "WatermarkImpressum.png");
			wm.Image = Image.FromFile(imgPath);
			wm.ImageViewMode = ImageViewMode.Zoom;
			// Unlike the title watermark, the imprint watermark is always aligned middle right and
			// drawn with transparency 60.
			wm.ImageAlign = ContentAlignment.MiddleRight;
			wm.ImageTransparency = 60;
			return wm;
		}
		public void AppendReport(
				UnitOfWork uow,
				Guid reportOid,
				XtraReport destinationReport,
				object dataSource) {
			// Loads the stored layout, binds the given data source, renders it and copies its
			// pages to the end of the destination report.
			var reportToMerge = GetXtraReportByReportDataV2Oid(uow, reportOid);
			reportToMerge.DataSource = dataSource;
			reportToMerge.CreateDocument();
			destinationReport.Pages.AddRange(reportToMerge.Pages);
		}
		private static XtraReport GetXtraReportByReportDataV2Oid(UnitOfWork uow, Guid reportOid) {
			var repData = (from cr in uow.Query<ReportDataV2>()
						   where cr.Oid == reportOid
						   select cr).FirstOrDefault();
			// The assert checks only in debug builds; otherwise a missing Oid passes null on to
			// LoadReport.
			Debug.Assert(repData != null, $"Attempting to load non-existent {nameof(ReportDataV2)}");
			var rep = ReportDataProvider.ReportsStorage.LoadReport(repData);
			return rep;
		}
		#endregion
		#region Image alterations
		/// <summary>
		/// With given Picture input, return a Bitmap instance after draw all flags
		/// </summary>
		public static Image ImageWithFlags(Picture pic) {
			var pictureEdit = new PictureEdit(); // this one is used to draw Image
			// The editor has the same size as the output bitmap, so the zoomed image and the flag
			// positions match the 800×600 result.
			pictureEdit.Size = new Size(BMPWIDTH, BMPHEIGHT);
			pictureEdit.Properties.SizeMode = PictureSizeMode.Zoom;
			pictureEdit.Image = pic.Image;
			// Borders and backgrounds are made transparent so that only the picture and its flags
			// are drawn.
			pictureEdit.Properties.Appearance.BorderColor = Color.Transparent;
			pictureEdit.BorderStyle = BorderStyles.NoBorder;
			pictureEdit.Properties.BorderStyle = BorderStyles.NoBorder;
			pictureEdit.BackColor = Color.Transparent;
			pictureEdit.Properties.Appearance.BackColor = Color.Transparent;
			pictureEdit.Properties.Appearance.Options.UseBackColor = true;
			foreach (var detailPic in pic.DetailPictures) {
				// Each label is added as a child control, so DrawToBitmap draws it over the image.
				var flagLabel = CreateFlag(pictureEdit, detailPic);
				pictureEdit.Controls.Add(flagLabel);
			}
			var bmp = new Bitmap(BMPWIDTH, BMPHEIGHT);
			// Renders the control without showing it; the editor is disposed afterwards, and the
			// bitmap goes to the caller.
			pictureEdit.DrawToBitmap(bmp, new Rectangle(0, 0, BMPWIDTH, BMPHEIGHT));
			pictureEdit.Dispose();
			return bmp;
		}
		// build flag label to be display on image
		private static DraggableLabel CreateFlag(PictureEdit parent, DetailPicture pic) {
			// FlagX and FlagY are fractions of the editor size, e.g. 0.25 and 0.5 place the label
			// at (200, 300) in the 800×600 editor.
			double x = pic.FlagX,
				   y = pic.FlagY;
			var label = new DraggableLabel() {
				Parent = parent,
				Location = new Point((int)(parent.Width * x), (int)(parent.Height * y)),
				Text = $"{pic.Number}",
				Tag = pic
			};
			// Fixed 40×20 size, with the flag image centred and the number in white bold text at
			// the top.
			label.AutoSizeMode = LabelAutoSizeMode.None;
			label.Size = new Size(40, 20);
			label.Appearance.Image = SharedUtil.GetResourceImageByName("IxreTro.Module.Win.Resources.flag.png");
			label.Appearance.Font = new Font("Tahoma", 10, FontStyle.Bold);
			label.Appearance.ForeColor = Color.White;
			label.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			label.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			label.Appearance.ImageAlign = ContentAlignment.MiddleCenter;
			return label;
		}
		#endregion
	}
}
