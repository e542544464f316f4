// Stand-in for DevExpress XtraReports (outside code, not available here): ExportToPdf writes the pages
// with PDFsharp (Core build). Fonts: every family is drawn with DejaVu Sans (Debian package
// fonts-dejavu-core; italics are slanted by PDFsharp), or Arial from the Windows font folder.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace DevExpress.XtraReports.UI {
	public partial class XtraReport {
		/// <summary>Writes the PDF file, creating its folder when missing.</summary>
		public void ExportToPdf(string path) {
			var dir = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			using (var file = File.Create(path)) ExportToPdf(file);
		}
		/// <summary>Writes the pages (made now if CreateDocument was not called) with their bookmarks as PDF outlines.</summary>
		public void ExportToPdf(Stream stream) {
			if (Pages.Count == 0) CreateDocument();
			new PdfWriter(PrintingSystem).Write(stream, DisplayName ?? Name);
		}
	}

	internal class StandInFontResolver : IFontResolver {
		static readonly object sync = new object();
		static readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();
		static readonly string[][] files = {
			new[] { "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf") },
			new[] { "/usr/share/fonts/truetype/dejavu/DejaVuSans-Bold.ttf", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arialbd.ttf") } };

		public static void Install() {
			lock (sync) if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new StandInFontResolver();
		}
		public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic) =>
			new FontResolverInfo(isBold ? "StandIn-Bold" : "StandIn-Regular", false, isItalic);
		public byte[] GetFont(string faceName) {
			lock (sync) {
				if (cache.TryGetValue(faceName, out var data)) return data;
				var path = files[faceName == "StandIn-Bold" ? 1 : 0].FirstOrDefault(File.Exists)
					?? throw new FileNotFoundException("No font for PDF export: install the Debian package fonts-dejavu-core");
				return cache[faceName] = File.ReadAllBytes(path);
			}
		}
	}

	internal class PdfWriter {
		const double K = TextLayout.PointsPerUnit;
		readonly PrintingSystemBase ps;
		readonly Dictionary<Image, XImage> images = new Dictionary<Image, XImage>();
		public PdfWriter(PrintingSystemBase ps) { this.ps = ps; }
		static XRect P(RectangleF r) => new XRect(r.X * K, r.Y * K, r.Width * K, r.Height * K);

		public void Write(Stream stream, string title) {
			StandInFontResolver.Install();
			var doc = new PdfDocument();
			doc.Info.Title = title ?? "";
			doc.Options.CompressContentStreams = ps.ExportOptions.Pdf.Compressed;
			var pages = ps.Pages.ToList();
			for (int i = 0; i < pages.Count; i++) {
				var p = pages[i];
				var pp = doc.AddPage();
				pp.Width = XUnit.FromPoint(p.Size.Width * K);
				pp.Height = XUnit.FromPoint(p.Size.Height * K);
				using (var g = XGraphics.FromPdfPage(pp)) {
					if (p.Watermark?.Image != null) DrawWatermark(g, p.Watermark, new RectangleF(PointF.Empty, p.Size));
					foreach (var b in p.Bricks) Draw(g, b, p, i, pages.Count);
				}
				foreach (var mark in p.Bookmarks) doc.Outlines.Add(mark, pp);
			}
			if (pages.Count == 0) doc.AddPage(); // an empty report still gives a (blank) PDF
			doc.Save(stream, false);
		}

		void Draw(XGraphics g, Brick b, Page page, int index, int count) {
			var r = P(b.Rect);
			if (b.BackColor.A > 0) g.DrawRectangle(new XSolidBrush(X(b.BackColor)), r);
			switch (b) {
				case TextBrick t: DrawText(g, t, r, page, index, count); break;
				case ImageBrick im when im.Image != null: DrawImage(g, im, r); break;
				case LineBrick l:
					var pen = new XPen(X(l.LineColor), l.LineWidth * 0.75);
					if (l.Vertical) g.DrawLine(pen, r.X + r.Width / 2, r.Top, r.X + r.Width / 2, r.Bottom);
					else g.DrawLine(pen, r.Left, r.Y + r.Height / 2, r.Right, r.Y + r.Height / 2);
					break;
			}
			if (b.Borders == BorderSide.None) return;
			var bp = new XPen(X(b.BorderColor), b.BorderWidth * 0.75);
			if ((b.Borders & BorderSide.Left) != 0) g.DrawLine(bp, r.Left, r.Top, r.Left, r.Bottom);
			if ((b.Borders & BorderSide.Top) != 0) g.DrawLine(bp, r.Left, r.Top, r.Right, r.Top);
			if ((b.Borders & BorderSide.Right) != 0) g.DrawLine(bp, r.Right, r.Top, r.Right, r.Bottom);
			if ((b.Borders & BorderSide.Bottom) != 0) g.DrawLine(bp, r.Left, r.Bottom, r.Right, r.Bottom);
		}

		void DrawText(XGraphics g, TextBrick t, XRect r, Page page, int index, int count) {
			var text = t.PageNumberFormat == null ? t.Text : string.Format(t.PageNumberFormat,
				ps.ContinuousPageNumbering ? index + 1 : page.NumberInReport, ps.ContinuousPageNumbering ? count : page.CountInReport);
			if (string.IsNullOrEmpty(text) || t.Font == null) return;
			var inner = new XRect(r.X + t.Padding.X * K, r.Y + t.Padding.Y * K, r.Width - (t.Padding.X + t.Padding.Width) * K, r.Height - (t.Padding.Y + t.Padding.Height) * K);
			var font = TextLayout.ToXFont(t.Font);
			var lines = TextLayout.Lines(text, font, inner.Width, t.WordWrap);
			double lh = font.GetHeight(), total = lines.Count * lh;
			int a = (int)t.Alignment, bit = 0;
			while (1 << bit < a) bit++;
			int col = bit > 10 ? 0 : bit % 4, row = bit > 10 ? bit - 11 : bit / 4; // justify is drawn left aligned
			double y = inner.Y + (inner.Height - total) * row / 2;
			var brush = new XSolidBrush(X(t.ForeColor));
			g.Save();
			g.IntersectClip(r);
			foreach (var line in lines) {
				double w = g.MeasureString(line, font).Width;
				g.DrawString(line, font, brush, new XRect(inner.X + (inner.Width - w) * col / 2, y, w, lh), XStringFormats.TopLeft);
				y += lh;
			}
			g.Restore();
		}

		void DrawImage(XGraphics g, ImageBrick b, XRect r) {
			var img = b.Image;
			var natural = new XSize(img.Width * 72.0 / img.HorizontalResolution, img.Height * 72.0 / img.VerticalResolution);
			XRect target;
			switch (b.Sizing) {
				case ImageSizeMode.StretchImage: case ImageSizeMode.AutoSize: target = r; break;
				case ImageSizeMode.ZoomImage: target = Fit(r, natural, double.MaxValue, 1, 1); break;
				case ImageSizeMode.Squeeze: target = Fit(r, natural, 1, 1, 1); break;
				case ImageSizeMode.CenterImage: target = Fit(r, natural, 0, 1, 1); break;
				default: target = Fit(r, natural, 0, 0, 0); break;
			}
			g.Save();
			g.IntersectClip(r);
			g.DrawImage(ToXImage(img, 0), target);
			g.Restore();
		}

		/// <summary>The image scaled to fit r (at most maxScale, 0 = natural size), placed by col/row (0 near, 1 center, 2 far).</summary>
		static XRect Fit(XRect r, XSize s, double maxScale, int col, int row) {
			double f = maxScale == 0 ? 1 : Math.Min(maxScale, Math.Min(r.Width / s.Width, r.Height / s.Height));
			double w = s.Width * f, h = s.Height * f;
			return new XRect(r.X + (r.Width - w) * col / 2, r.Y + (r.Height - h) * row / 2, w, h);
		}

		void DrawWatermark(XGraphics g, Watermark wm, RectangleF page) {
			var img = wm.Image;
			var natural = new XSize(img.Width * 72.0 / img.HorizontalResolution, img.Height * 72.0 / img.VerticalResolution);
			int bit = 0;
			while (1 << bit < (int)wm.ImageAlign) bit++;
			var r = P(page);
			var target = wm.ImageViewMode == ImageViewMode.Stretch ? r
				: Fit(r, natural, wm.ImageViewMode == ImageViewMode.Zoom ? double.MaxValue : 0, bit % 4, bit / 4);
			g.DrawImage(ToXImage(img, wm.ImageTransparency), target);
		}

		/// <summary>The image as a PDF image: JPEG when the options ask for it and it has no transparency, else PNG.</summary>
		XImage ToXImage(Image img, int transparency) {
			if (transparency == 0 && images.TryGetValue(img, out var done)) return done;
			var opts = ps.ExportOptions.Pdf;
			Image source = img;
			if (transparency > 0) {
				var faded = new Bitmap(img.Width, img.Height);
				using (var gr = Graphics.FromImage(faded))
				using (var attrs = new ImageAttributes()) {
					attrs.SetColorMatrix(new ColorMatrix { Matrix33 = 1 - Math.Min(255, transparency) / 255f });
					gr.DrawImage(img, new Rectangle(0, 0, img.Width, img.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, attrs);
				}
				source = faded;
			}
			var ms = new MemoryStream();
			if (opts.ConvertImagesToJpeg && transparency == 0 && !Image.IsAlphaPixelFormat(img.PixelFormat)) {
				var jpeg = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
				var quality = new EncoderParameters(1);
				quality.Param[0] = new EncoderParameter(Encoder.Quality, (long)opts.ImageQuality);
				source.Save(ms, jpeg, quality);
			} else source.Save(ms, ImageFormat.Png);
			ms.Position = 0;
			var x = XImage.FromStream(ms);
			if (transparency == 0) images[img] = x;
			return x;
		}

		static XColor X(Color c) => XColor.FromArgb(c.A, c.R, c.G, c.B);
	}
}
