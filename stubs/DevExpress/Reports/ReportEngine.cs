// Stand-in for DevExpress XtraReports (outside code, not available here): CreateDocument. Bands are
// printed top to bottom: report header, then per data row the detail band and the detail reports over
// the row's lists, then the report footer; page header/footer and margin bands on every page. A band
// that does not fit starts a new page; labels with CanGrow grow to their text and push controls below.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using DevExpress.XtraPrinting;
using PdfSharp.Drawing;

namespace DevExpress.XtraReports.UI {
	public partial class XtraReport {
		/// <summary>Prints the report into Pages (replacing earlier pages) and collects the bookmarks.</summary>
		public void CreateDocument() {
			Pages.Clear();
			new ReportRenderer(this).Run();
		}
	}

	internal class ReportRenderer {
		readonly XtraReport report;
		readonly List<Page> made = new List<Page>();
		readonly float pageW, pageH, top, bottom;
		Page page;
		float y;

		public ReportRenderer(XtraReport report) {
			this.report = report;
			pageW = report.Landscape ? report.PageHeight : report.PageWidth;
			pageH = report.Landscape ? report.PageWidth : report.PageHeight;
			top = report.Margins.Top;
			var footer = report.Bands.OfType<PageFooterBand>().FirstOrDefault();
			bottom = pageH - report.Margins.Bottom - (footer != null && footer.Visible ? footer.HeightF : 0);
		}
		float ContentWidth => pageW - report.Margins.Left - report.Margins.Right;

		public void Run() {
			var rows = ReportData.Rows(report.DataSource, report.DataMember);
			report.CurrentRow = rows.FirstOrDefault();
			if (!Prepare(report)) return;
			PrintReport(report, rows);
			ClosePage();
			for (int i = 0; i < made.Count; i++) { made[i].NumberInReport = i + 1; made[i].CountInReport = made.Count; }
			report.Pages.AddRange(made);
		}

		/// <summary>
		/// Only the report header, detail, detail report and report footer bands are printed here,
		/// so group header and group footer bands never appear in the output. DevExpress prints
		/// those around groups of rows.
		/// </summary>
		void PrintReport(XtraReportBase rb, IList<object> rows) {
			rb.CurrentRow = rows.FirstOrDefault();
			PrintBand(rb.Bands.OfType<ReportHeaderBand>().FirstOrDefault());
			foreach (var row in rows) {
				rb.CurrentRow = row;
				PrintBand(rb.Bands.OfType<DetailBand>().FirstOrDefault());
				foreach (var sub in rb.Bands.OfType<DetailReportBand>()) {
					sub.CurrentRow = null;
					if (!sub.Visible) continue;
					PrintReport(sub, sub.DataSource != null ? ReportData.Rows(sub.DataSource, sub.DataMember) : ReportData.Rows(row, sub.DataMember));
				}
			}
			rb.CurrentRow = rows.LastOrDefault();
			PrintBand(rb.Bands.OfType<ReportFooterBand>().FirstOrDefault());
		}

		/// <summary>Prints a flowing band; a blank band makes no page of its own.</summary>
		void PrintBand(Band band) {
			if (band == null || !Prepare(band)) return;
			var bricks = new List<Brick>();
			var marks = new List<string>();
			if (!string.IsNullOrEmpty(band.Bookmark)) marks.Add(band.Bookmark);
			float height = Math.Max(band.HeightF, Layout(band, 0, 0, bricks, marks));
			if (page == null && bricks.Count == 0 && marks.Count == 0) return;
			// In this stub a band that does not fit below the current content always moves whole
			// to a fresh page and is never split, and a band taller than a page runs past the
			// bottom. DevExpress, by contrast, can split a band's content across pages unless
			// KeepTogether is set.
			if (page != null && ((band.PageBreak == PageBreak.BeforeBand && y > top) || (y + height > bottom && y > top))) ClosePage();
			OpenPage();
			Place(bricks, report.Margins.Left, y);
			// Bookmarks are kept here as a flat list of strings on each page, with no parent
			// nesting. DevExpress builds a document map tree from bookmarks and their parent
			// bookmarks.
			page.Bookmarks.AddRange(marks);
			y += height;
			if (band.PageBreak == PageBreak.AfterBand) ClosePage();
		}

		void OpenPage() {
			if (page != null) return;
			page = new Page(new SizeF(pageW, pageH));
			made.Add(page);
			PrintFixed(report.Bands.OfType<TopMarginBand>().FirstOrDefault(), 0);
			y = top;
			var header = report.Bands.OfType<PageHeaderBand>().FirstOrDefault();
			if (header != null) y += PrintFixed(header, top);
		}

		void ClosePage() {
			if (page == null) return;
			PrintFixed(report.Bands.OfType<PageFooterBand>().FirstOrDefault(), bottom);
			PrintFixed(report.Bands.OfType<BottomMarginBand>().FirstOrDefault(), pageH - report.Margins.Bottom);
			page = null;
		}

		/// <summary>Prints a band at a fixed place of the current page and returns its height.</summary>
		float PrintFixed(Band band, float at) {
			if (band == null || !Prepare(band)) return 0;
			var bricks = new List<Brick>();
			float h = Math.Max(band.HeightF, Layout(band, 0, 0, bricks, page.Bookmarks));
			Place(bricks, report.Margins.Left, at);
			return h;
		}

		void Place(List<Brick> bricks, float x, float atY) {
			foreach (var b in bricks) { b.Rect.Offset(x, atY); page.Bricks.Add(b); }
		}

		/// <summary>Applies the bindings and raises BeforePrint; false when the control is not to be printed.</summary>
		bool Prepare(XRControl c) {
			var scopes = ReportData.Scopes(c);
			// Only bindings with no event name or BeforePrint are applied here, so PrintOnPage
			// expression bindings never take effect in this stub. DevExpress evaluates those once
			// the page is known.
			foreach (var b in c.ExpressionBindings.Where(b => string.IsNullOrEmpty(b.EventName) || b.EventName == "BeforePrint"))
				ReportData.SetProperty(c, b.PropertyName, Expression.Evaluate(b.Expression, scopes));
			foreach (var b in c.DataBindings) {
				var v = b.DataSource != null ? ReportData.Walk(ReportData.Rows(b.DataSource, "").FirstOrDefault(), b.DataMember) : ReportData.Resolve(scopes, b.DataMember);
				ReportData.SetProperty(c, b.PropertyName, b.FormatString != null && v != null ? string.Format(b.FormatString, v) : v);
			}
			var e = new PrintEventArgs();
			c.RaiseBeforePrint(e);
			return !e.Cancel && c.Visible;
		}

		/// <summary>Lays out the children of a container at (ox, oy); returns the bottom of the content.</summary>
		float Layout(XRControl container, float ox, float oy, List<Brick> bricks, List<string> marks) {
			float end = 0;
			var placed = new List<(RectangleF orig, float grownBy)>();
			foreach (var c in container.Controls.OrderBy(c => c.TopF).ToList()) {
				if (!Prepare(c)) continue;
				float shift = placed.Where(p => p.orig.Bottom <= c.TopF + 0.5f && p.orig.Left < c.RightF && p.orig.Right > c.LeftF)
					.Select(p => p.grownBy).DefaultIfEmpty(0).Max();
				var r = new RectangleF(ox + c.LeftF, oy + c.TopF + shift, c.WidthF, c.HeightF);
				float h = Emit(c, r, bricks, marks);
				placed.Add((c.BoundsF, shift + h - c.HeightF));
				end = Math.Max(end, r.Y - oy + h);
				if (!string.IsNullOrEmpty(c.Bookmark)) marks.Add(c.Bookmark);
			}
			return end;
		}

		/// <summary>Makes the bricks of one control in r; returns the height it takes.</summary>
		float Emit(XRControl c, RectangleF r, List<Brick> bricks, List<string> marks) {
			switch (c) {
				case XRTable table: {
					float ry = r.Y;
					foreach (var row in table.Controls.OfType<XRTableRow>().Where(Prepare).ToList()) {
						var cells = row.Controls.Where(Prepare).ToList();
						float rh = cells.OfType<XRLabel>().Select(l => l.CanGrow ? TextHeight(l, l.WidthF) : 0).DefaultIfEmpty(0).Max();
						rh = Math.Max(rh, row.HeightF);
						float cx = r.X;
						foreach (var cell in cells) {
							Emit(cell, new RectangleF(cx, ry, cell.WidthF, rh), bricks, marks);
							cx += cell.WidthF;
						}
						ry += rh;
					}
					return Math.Max(r.Height, ry - r.Y);
				}
				case XRPictureBox pic: {
					var b = Frame(new ImageBrick { Image = pic.Image, Sizing = pic.Sizing }, c, r);
					if (pic.Sizing == ImageSizeMode.AutoSize && pic.Image != null)
						b.Rect.Size = new SizeF(pic.Image.Width * 100f / pic.Image.HorizontalResolution, pic.Image.Height * 100f / pic.Image.VerticalResolution);
					bricks.Add(b);
					return b.Rect.Height;
				}
				case XRLine line:
					bricks.Add(Frame(new LineBrick { LineColor = line.EffectiveForeColor, LineWidth = line.LineWidth, Vertical = line.LineDirection == LineDirection.Vertical }, c, r));
					return r.Height;
				case XRLabel label: {
					var b = Frame(new TextBrick {
						Text = label.Text, Font = label.EffectiveFont, ForeColor = label.EffectiveForeColor, Alignment = label.TextAlignment,
						WordWrap = label.WordWrap || label.Multiline, Padding = Pad(label)
					}, c, r);
					if (label is XRPageInfo info) {
						if (info.PageInfo == PageInfo.DateTime) b.Text = string.Format(info.TextFormatString ?? "{0}", DateTime.Now);
						else if (info.PageInfo != PageInfo.None) { b.PageNumberFormat = info.TextFormatString ?? (info.PageInfo == PageInfo.Number ? "{0}" : "{0} / {1}"); b.Text = ""; }
					}
					// Labels only grow to fit their text in this stub and never shrink. DevExpress
					// also honours CanShrink.
					if (label.CanGrow && b.PageNumberFormat == null) b.Rect.Height = Math.Max(r.Height, TextHeight(label, r.Width));
					bricks.Add(b);
					return b.Rect.Height;
				}
				default: { // panels and other containers: a frame around their children
					var b = Frame(new TextBrick { Text = "" }, c, r);
					bricks.Add(b);
					b.Rect.Height = Math.Max(r.Height, Layout(c, r.X, r.Y, bricks, marks));
					return b.Rect.Height;
				}
			}
		}

		static T Frame<T>(T b, XRControl c, RectangleF r) where T : Brick {
			b.Rect = r; b.BackColor = c.BackColor; b.BorderColor = c.BorderColor.IsEmpty ? Color.Black : c.BorderColor;
			b.Borders = c.Borders; b.BorderWidth = c.BorderWidth;
			return b;
		}
		static RectangleF Pad(XRControl c) {
			var p = c.Padding; float k = p.Scale;
			return new RectangleF(p.Left * k, p.Top * k, p.Right * k, p.Bottom * k);
		}
		static float TextHeight(XRLabel label, float width) {
			var pad = Pad(label);
			return TextLayout.Height(label.Text, label.EffectiveFont, width - pad.X - pad.Width, label.WordWrap || label.Multiline) + pad.Y + pad.Height;
		}
	}

	/// <summary>Data access for reports: rows of a data source, member paths, scopes of nested reports.</summary>
	internal static class ReportData {
		public static IList<object> Rows(object dataSource, string dataMember) {
			var rows = AsList(dataSource ?? new object[] { null });
			if (string.IsNullOrEmpty(dataMember)) return rows;
			return rows.SelectMany(r => AsList(Walk(r, dataMember))).ToList();
		}
		static IList<object> AsList(object v) =>
			v == null ? new List<object>() : v is IEnumerable e && !(v is string) ? e.Cast<object>().ToList() : new List<object> { v };

		/// <summary>The current rows a control sees, innermost (its detail report's) first.</summary>
		public static IList<object> Scopes(XRControl c) {
			var list = new List<object>();
			for (var rb = c as XtraReportBase ?? c.Report; rb != null; rb = rb.Report) list.Add(rb.GetCurrentRow());
			return list;
		}

		/// <summary>A member path ("Objekt.Bezeichnung") from the innermost row that has its first member.</summary>
		public static object Resolve(IList<object> scopes, string path) {
			var first = path.Split('.')[0];
			var scope = scopes.FirstOrDefault(s => s != null && Member(s, first, out _));
			return Walk(scope, path);
		}
		public static object Walk(object o, string path) {
			foreach (var part in path.Split('.')) {
				if (o == null || !Member(o, part, out o)) return null;
			}
			return o;
		}
		static bool Member(object o, string name, out object value) {
			value = null;
			if (o is IDictionary d) { if (!d.Contains(name)) return false; value = d[name]; return true; }
			var p = o.GetType().GetProperty(name);
			if (p != null) { value = p.GetValue(o); return true; }
			var f = o.GetType().GetField(name);
			if (f != null) { value = f.GetValue(o); return true; }
			return false;
		}

		/// <summary>Sets a bound property, converting the value to the property's type.</summary>
		public static void SetProperty(XRControl c, string name, object v) {
			var p = c.GetType().GetProperty(name);
			if (p == null || !p.CanWrite) return;
			var t = p.PropertyType;
			object value;
			if (t == typeof(string))
				value = name == "Text" && !string.IsNullOrEmpty(c.TextFormatString) && v != null ? string.Format(c.TextFormatString, v) : Convert.ToString(v, CultureInfo.CurrentCulture) ?? "";
			else if (t == typeof(Image))
				value = v as Image ?? (v is byte[] bytes && bytes.Length > 0 ? Image.FromStream(new MemoryStream(bytes)) : null);
			else if (v == null) value = t.IsValueType ? Activator.CreateInstance(t) : null;
			else if (t.IsInstanceOfType(v)) value = v;
			else if (t.IsEnum) value = Enum.Parse(t, v.ToString());
			else if (t == typeof(Color)) value = ColorTranslator.FromHtml(v.ToString());
			else value = Convert.ChangeType(v, t, CultureInfo.CurrentCulture);
			p.SetValue(c, value);
		}
	}

	/// <summary>
	/// Evaluates the expressions of ExpressionBindings: [Member.Path], 'text', numbers, True/False/Null,
	/// + - * / %, comparisons (= == &lt;&gt; != &lt; &gt; &lt;= &gt;=), And/Or/Not and the functions Iif,
	/// IsNull, IsNullOrEmpty, Concat, FormatString, ToStr, Trim, Upper, Lower, Len, Now, Today.
	/// </summary>
	internal class Expression {
		readonly string s; readonly IList<object> scopes; int i;
		Expression(string s, IList<object> scopes) { this.s = s; this.scopes = scopes; }
		public static object Evaluate(string expression, IList<object> scopes) {
			var e = new Expression(expression ?? "", scopes);
			var v = e.Or();
			e.Skip();
			if (e.i < e.s.Length) throw new FormatException($"Unexpected '{e.s.Substring(e.i)}' in expression '{e.s}'");
			return v;
		}

		void Skip() { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }
		bool Eat(string t) {
			Skip();
			if (string.Compare(s, i, t, 0, t.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
			if (char.IsLetter(t[0]) && i + t.Length < s.Length && char.IsLetterOrDigit(s[i + t.Length])) return false;
			i += t.Length;
			return true;
		}
		object Or() { var a = And(); while (Eat("or") || Eat("||")) { var b = And(); a = Truth(a) | Truth(b); } return a; }
		object And() { var a = Not(); while (Eat("and") || Eat("&&")) { var b = Not(); a = Truth(a) & Truth(b); } return a; }
		object Not() => Eat("not") || (Peek('!') && !Peek('=', 1) && Eat("!")) ? !Truth(Not()) : Cmp();
		bool Peek(char c, int at = 0) { Skip(); return i + at < s.Length && s[i + at] == c; }
		object Cmp() {
			var a = Add();
			foreach (var op in new[] { "==", "<>", "!=", "<=", ">=", "=", "<", ">" })
				if (Eat(op)) {
					var b = Add();
					if (op.Length == 2 && op != "<=" && op != ">=" || op == "=") return op == "<>" || op == "!=" ? !Same(a, b) : Same(a, b);
					int c = Order(a, b);
					return op == "<" ? c < 0 : op == ">" ? c > 0 : op == "<=" ? c <= 0 : c >= 0;
				}
			return a;
		}
		object Add() {
			var a = Mul();
			while (true) {
				if (Eat("+")) { var b = Mul(); a = a is string || b is string ? Str(a) + Str(b) : (object)(Num(a) + Num(b)); }
				else if (Eat("-")) a = Num(a) - Num(Mul());
				else return a;
			}
		}
		object Mul() {
			var a = Unary();
			while (true) {
				if (Eat("*")) a = Num(a) * Num(Unary());
				else if (Eat("/")) a = Num(a) / Num(Unary());
				else if (Eat("%")) a = Num(a) % Num(Unary());
				else return a;
			}
		}
		object Unary() => Eat("-") ? -Num(Unary()) : Primary();
		object Primary() {
			Skip();
			if (i >= s.Length) throw new FormatException($"Unexpected end of expression '{s}'");
			char c = s[i];
			if (Eat("(")) { var v = Or(); if (!Eat(")")) throw new FormatException($"Missing ')' in '{s}'"); return v; }
			if (c == '\'') {
				var sb = new System.Text.StringBuilder();
				for (i++; i < s.Length; i++) {
					if (s[i] == '\'') { if (i + 1 < s.Length && s[i + 1] == '\'') { sb.Append('\''); i++; } else { i++; return sb.ToString(); } }
					else sb.Append(s[i]);
				}
				throw new FormatException($"Unclosed string in '{s}'");
			}
			if (c == '[') {
				int j = s.IndexOf(']', i);
				var path = s.Substring(i + 1, j - i - 1);
				i = j + 1;
				return ReportData.Resolve(scopes, path);
			}
			if (char.IsDigit(c)) {
				int j = i;
				while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
				return decimal.Parse(s.Substring(j, i - j), CultureInfo.InvariantCulture);
			}
			int k = i;
			while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_')) i++;
			var name = s.Substring(k, i - k);
			if (name.Length == 0) throw new FormatException($"Unexpected '{c}' in '{s}'");
			if (name.Equals("true", StringComparison.OrdinalIgnoreCase)) return true;
			if (name.Equals("false", StringComparison.OrdinalIgnoreCase)) return false;
			if (name.Equals("null", StringComparison.OrdinalIgnoreCase)) return null;
			var args = new List<object>();
			if (!Eat("(")) throw new FormatException($"Unknown name '{name}' in '{s}'");
			if (!Eat(")")) { do args.Add(Or()); while (Eat(",")); if (!Eat(")")) throw new FormatException($"Missing ')' in '{s}'"); }
			return Call(name.ToLowerInvariant(), args);
		}

		static object Call(string name, List<object> a) {
			switch (name) {
				case "iif":
					for (int k = 0; k + 1 < a.Count; k += 2) if (Truth(a[k])) return a[k + 1];
					return a.Count % 2 == 1 ? a[a.Count - 1] : null;
				case "isnull": return a.Count == 1 ? (object)(a[0] == null) : a[0] ?? a[1];
				case "isnullorempty": return a[0] == null || Str(a[0]).Length == 0;
				case "concat": return string.Concat(a.Select(Str));
				case "formatstring": return string.Format(Str(a[0]), a.Skip(1).ToArray());
				case "tostr": return Str(a[0]);
				case "trim": return Str(a[0]).Trim();
				case "upper": return Str(a[0]).ToUpper();
				case "lower": return Str(a[0]).ToLower();
				case "len": return Str(a[0]).Length;
				case "now": return DateTime.Now;
				case "today": return DateTime.Today;
				// An expression that calls any function outside this short list throws here. The
				// DevExpress expression language supports many more functions.
				default: throw new NotSupportedException($"Function '{name}' is not supported");
			}
		}
		static bool Truth(object v) => v is bool b ? b : v != null;
		static string Str(object v) => Convert.ToString(v, CultureInfo.CurrentCulture) ?? "";
		static decimal Num(object v) => v == null ? 0 : v is string t ? decimal.Parse(t, CultureInfo.CurrentCulture) : Convert.ToDecimal(v);
		static bool IsNum(object v) => v is sbyte || v is byte || v is short || v is ushort || v is int || v is uint || v is long || v is ulong || v is float || v is double || v is decimal;
		static bool Same(object a, object b) {
			if (a == null || b == null) return a == null && b == null;
			if (IsNum(a) && IsNum(b)) return Num(a) == Num(b);
			if (a is Enum || b is Enum) return a.ToString() == b.ToString() || (IsNum(a) || IsNum(b)) && Convert.ToInt64(a) == Convert.ToInt64(b);
			return a.Equals(b);
		}
		static int Order(object a, object b) {
			if (IsNum(a) && IsNum(b)) return Num(a).CompareTo(Num(b));
			if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
			return a is IComparable c && a.GetType() == b.GetType() ? c.CompareTo(b) : string.Compare(Str(a), Str(b), StringComparison.CurrentCulture);
		}
	}

	/// <summary>Text lines and heights as the PDF writer draws them (PDFsharp metrics), in hundredths of an inch.</summary>
	internal static class TextLayout {
		internal const double PointsPerUnit = 0.72; // a hundredth of an inch in PDF points
		static readonly object sync = new object();
		static XGraphics measure;

		public static XFont ToXFont(Font f) {
			StandInFontResolver.Install();
			var style = (f.Bold ? XFontStyleEx.Bold : 0) | (f.Italic ? XFontStyleEx.Italic : 0) | (f.Underline ? XFontStyleEx.Underline : 0) | (f.Strikeout ? XFontStyleEx.Strikeout : 0);
			return new XFont(f.Name, f.SizeInPoints, style);
		}

		/// <summary>Lines of text as drawn in a width (points): paragraphs split, words wrapped when asked.</summary>
		public static List<string> Lines(string text, XFont font, double width, bool wrap) {
			var lines = new List<string>();
			lock (sync) {
				if (measure == null) measure = XGraphics.CreateMeasureContext(new XSize(10000, 10000), XGraphicsUnit.Point, XPageDirection.Downwards);
				foreach (var para in (text ?? "").Replace("\r\n", "\n").Split('\n')) {
					if (!wrap) { lines.Add(para); continue; }
					var line = "";
					foreach (var word in para.Split(' ')) {
						var next = line.Length == 0 ? word : line + " " + word;
						if (line.Length > 0 && measure.MeasureString(next, font).Width > width) { lines.Add(line); next = word; }
						while (next.Length > 1 && measure.MeasureString(next, font).Width > width) { // a word longer than the line
							int n = next.Length - 1;
							while (n > 1 && measure.MeasureString(next.Substring(0, n), font).Width > width) n--;
							lines.Add(next.Substring(0, n));
							next = next.Substring(n);
						}
						line = next;
					}
					lines.Add(line);
				}
			}
			return lines;
		}

		public static float Height(string text, Font font, float width, bool wrap) {
			if (string.IsNullOrEmpty(text)) return 0;
			var xf = ToXFont(font);
			return (float)(Lines(text, xf, width * PointsPerUnit, wrap).Count * xf.GetHeight() / PointsPerUnit);
		}
	}
}
