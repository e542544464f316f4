// Stand-in for DevExpress XtraReports (outside code, not available here): the XML layout ("repx").
// SaveLayoutToXml writes the report's type name, its settings and every band and control with its
// settings and bindings. LoadLayoutFromXml rebuilds the report from that XML; when the saved type is a
// report class that can be found (a loaded assembly, or <assembly>.dll beside the program or in its
// Reports folder), its bands are taken from a new instance of it instead, so its code runs as well.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI {
	public partial class XtraReport {
		string layoutType; // the type named by the loaded layout, written back on save

		public void SaveLayoutToXml(string fileName) { using (var f = File.Create(fileName)) SaveLayoutToXml(f); }
		public void SaveLayoutToXml(Stream stream) {
			// The XML written here uses this stub's own element and attribute names, so these
			// files do not follow the DevExpress layout format. The real root element is
			// XtraReportsLayoutSerializer.
			var root = ReportLayout.Write(this, "XtraReportsLayout");
			root.SetAttributeValue("Type", layoutType ?? ReportLayout.TypeName(GetType()));
			new XDocument(root).Save(stream);
		}

		public void LoadLayoutFromXml(string fileName) { using (var f = File.OpenRead(fileName)) LoadLayoutFromXml(f); }
		public void LoadLayoutFromXml(Stream stream) {
			var root = XDocument.Load(stream).Root;
			layoutType = (string)root.Attribute("Type");
			foreach (var b in Bands.ToList()) Bands.Remove(b);
			var type = ReportLayout.FindType(layoutType);
			bool fromCode = type != null && type != typeof(XtraReport) && type != GetType() && typeof(XtraReport).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;
			ReportLayout.Read(root, this, !fromCode);
			if (!fromCode) return;
			var source = (XtraReport)Activator.CreateInstance(type);
			source.adoptedBy = this;
			BeforePrint += (s, e) => source.RaiseBeforePrint(e);
			foreach (var b in source.Bands.ToList()) { source.Bands.Remove(b); Bands.Add(b); }
		}
	}

	internal static class ReportLayout {
		static readonly CultureInfo inv = CultureInfo.InvariantCulture;
		public static string TypeName(Type t) => t.FullName + ", " + t.Assembly.GetName().Name;

		public static XElement Write(XRControl c, string elementName = "Control") {
			var e = new XElement(elementName, new XAttribute("Type", TypeName(c.GetType())));
			foreach (var p in LayoutProperties(c.GetType())) {
				var text = Encode(p.GetValue(c));
				if (text != null) e.SetAttributeValue(p.Name, text);
			}
			foreach (var b in c.ExpressionBindings)
				e.Add(new XElement("ExpressionBinding", new XAttribute("Event", b.EventName ?? ""), new XAttribute("Property", b.PropertyName), new XAttribute("Expression", b.Expression ?? "")));
			foreach (var b in c.DataBindings)
				e.Add(new XElement("DataBinding", new XAttribute("Property", b.PropertyName), new XAttribute("Member", b.DataMember ?? ""), b.FormatString == null ? null : new XAttribute("Format", b.FormatString)));
			if (c is XtraReportBase rb) foreach (var b in rb.Bands) e.Add(Write(b));
			foreach (var child in c.Controls) e.Add(Write(child));
			return e;
		}

		public static void Read(XElement e, XRControl c, bool withChildren) {
			foreach (var p in LayoutProperties(c.GetType())) {
				var a = e.Attribute(p.Name);
				if (a != null) p.SetValue(c, Decode(a.Value, p.PropertyType));
			}
			if (!withChildren) return;
			foreach (var b in e.Elements("ExpressionBinding"))
				c.ExpressionBindings.Add(new ExpressionBinding((string)b.Attribute("Event"), (string)b.Attribute("Property"), (string)b.Attribute("Expression")));
			foreach (var b in e.Elements("DataBinding"))
				c.DataBindings.Add((string)b.Attribute("Property"), null, (string)b.Attribute("Member"), (string)b.Attribute("Format"));
			foreach (var x in e.Elements("Control")) {
				var type = FindType((string)x.Attribute("Type")) ?? throw new InvalidOperationException("Unknown report control type " + (string)x.Attribute("Type"));
				var child = (XRControl)Activator.CreateInstance(type);
				Read(x, child, true);
				if (child is Band band && c is XtraReportBase rb) rb.Bands.Add(band); else c.Controls.Add(child);
			}
		}

		static PropertyInfo[] LayoutProperties(Type t) => t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
			.Where(p => p.CanRead && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0
				&& p.DeclaringType.Assembly == typeof(XRControl).Assembly && !p.IsDefined(typeof(NoLayoutAttribute), true))
			.ToArray();

		static string Encode(object v) {
			switch (v) {
				case null: return null;
				case string s: return s;
				case Color c: return c.IsEmpty ? null : c.ToArgb().ToString("X8");
				case Font f: return $"{f.Name};{f.SizeInPoints.ToString(inv)};{(int)f.Style}";
				case PointF p: return $"{p.X.ToString(inv)},{p.Y.ToString(inv)}";
				case SizeF s: return $"{s.Width.ToString(inv)},{s.Height.ToString(inv)}";
				case Margins m: return $"{m.Left},{m.Right},{m.Top},{m.Bottom}";
				case PaddingInfo p: return p.ToString();
				case Image img: using (var ms = new MemoryStream()) { img.Save(ms, ImageFormat.Png); return Convert.ToBase64String(ms.ToArray()); }
				case IConvertible x: return x.ToString(inv);
				default: return null;
			}
		}

		static object Decode(string s, Type t) {
			float[] F() => s.Split(',').Select(x => float.Parse(x, inv)).ToArray();
			if (t == typeof(string)) return s;
			if (t == typeof(Color)) return Color.FromArgb(int.Parse(s, NumberStyles.HexNumber));
			if (t == typeof(Font)) { var p = s.Split(';'); return new Font(p[0], float.Parse(p[1], inv), (FontStyle)int.Parse(p[2])); }
			if (t == typeof(PointF)) { var f = F(); return new PointF(f[0], f[1]); }
			if (t == typeof(SizeF)) { var f = F(); return new SizeF(f[0], f[1]); }
			if (t == typeof(Margins)) { var f = F(); return new Margins((int)f[0], (int)f[1], (int)f[2], (int)f[3]); }
			if (t == typeof(PaddingInfo)) return PaddingInfo.Parse(s);
			if (t == typeof(Image)) return Image.FromStream(new MemoryStream(Convert.FromBase64String(s)));
			if (t.IsEnum) return Enum.Parse(t, s);
			return Convert.ChangeType(s, t, inv);
		}

		/// <summary>A type by "Full.Name, Assembly": the loaded assembly of that name first, then Assembly.dll beside the program or in Reports/.</summary>
		public static Type FindType(string name) {
			if (string.IsNullOrEmpty(name)) return null;
			var parts = name.Split(new[] { ',' }, 2);
			var full = parts[0].Trim();
			var found = AppDomain.CurrentDomain.GetAssemblies().Where(a => parts.Length < 2 || a.GetName().Name == parts[1].Trim())
				.Select(a => a.GetType(full, false)).FirstOrDefault(t => t != null);
			if (found != null || parts.Length < 2) return found;
			var dir = AppDomain.CurrentDomain.BaseDirectory;
			var file = new[] { dir, Path.Combine(dir, "Reports") }.Select(d => Path.Combine(d, parts[1].Trim() + ".dll")).FirstOrDefault(File.Exists);
			return file == null ? null : Assembly.LoadFrom(file).GetType(full, false);
		}
	}
}
