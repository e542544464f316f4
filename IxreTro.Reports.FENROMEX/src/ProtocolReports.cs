// Placeholder for the clients' missing report layouts: the seven protocol reports each client ships
// (ReportSection names them), compiled into every client's report assembly. Plain layouts: bands with
// labels and pictures bound to the data ReportUtil hands them, one bookmark per section listed in the
// table of contents.
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using IxreTro.Module.Win.Reports;
using PririRa.BO;
using PririRa.Shared;

namespace IxreTro.Reports {
	/// <summary>Building blocks of the layouts, in hundredths of an inch on A4.</summary>
	static class Blocks {
		/// <summary>
		/// A4 is 827 hundredths of an inch wide; taking away the 80 left and 80 right margins set
		/// by Page leaves 667.
		/// </summary>
		public const float Width = 667; // width between the margins
		const TextAlignment Center = TextAlignment.TopCenter;

		/// <summary>
		/// Each call builds a new Font object, so no font instance is shared between controls.
		/// </summary>
		public static Font ArialFont(float size, bool bold = false) => new Font("Arial", size, bold ? FontStyle.Bold : FontStyle.Regular);

		/// <summary>
		/// Margins take left, right, top and bottom in that order, giving 80 at the sides and 60 at
		/// top and bottom; the bands are added in the given order and placed by the report
		/// according to their band type.
		/// </summary>
		public static void Page(XtraReport r, params Band[] bands) {
			r.PaperKind = PaperKind.A4;
			r.Margins = new Margins(80, 80, 60, 60);
			r.Bands.AddRange(bands);
		}

		/// <summary>Sets Text, Bookmark or Visible: a value starting with '=' is an expression over the data.</summary>
		public static T Set<T>(T c, string property, string value) where T : XRControl {
			if (value.StartsWith("=")) c.ExpressionBindings.Add(new ExpressionBinding(property, value.Substring(1)));
			else if (property == "Text") c.Text = value;
			else c.Bookmark = value;
			return c;
		}

		/// <summary>
		/// Labels default to 20 high and are multiline; the text goes through Set, so a caption
		/// starting with '=' is bound rather than printed.
		/// </summary>
		public static XRLabel Label(string text, float x, float y, float w, float h = 20, Font font = null, TextAlignment align = TextAlignment.TopLeft) =>
			Set(new XRLabel { LocationF = new PointF(x, y), SizeF = new SizeF(w, h), Font = font, TextAlignment = align, Multiline = true }, "Text", text);

		/// <summary>
		/// Spans the full printable width from x = 0 to 667, centred at the top of its box.
		/// </summary>
		public static XRLabel CenteredLabel(string text, float y, float h, Font font) => Label(text, 0, y, Width, h, font, Center);

		/// <summary>
		/// The expression is given without a leading '='; ZoomImage scales the picture to fit the
		/// box while keeping its aspect ratio.
		/// </summary>
		public static XRPictureBox PictureBox(string expression, float x, float y, float w, float h) {
			var p = new XRPictureBox { LocationF = new PointF(x, y), SizeF = new SizeF(w, h), Sizing = ImageSizeMode.ZoomImage };
			p.ExpressionBindings.Add(new ExpressionBinding("Image", expression));
			return p;
		}

		/// <summary>A table of (caption, value) rows that grow with their text.</summary>
		public static XRTable CaptionTable(float y, params string[] captionsAndValues) {
			// Each caption and value pair yields one 22-high row, hence 11 per string: 14 strings
			// make 7 rows and a height of 154. The loop stops while i + 1 < Length, so an odd
			// trailing string is ignored. Captions are 230 wide and bold, and values take the
			// remaining 437.
			var t = new XRTable { LocationF = new PointF(0, y), SizeF = new SizeF(Width, captionsAndValues.Length * 11) };
			for (int i = 0; i + 1 < captionsAndValues.Length; i += 2) {
				var row = new XRTableRow { SizeF = new SizeF(Width, 22) };
				row.Controls.Add(Set(new XRTableCell { SizeF = new SizeF(230, 22), Font = ArialFont(10, true) }, "Text", captionsAndValues[i]));
				row.Controls.Add(Set(new XRTableCell { SizeF = new SizeF(Width - 230, 22), Font = ArialFont(10), Multiline = true }, "Text", captionsAndValues[i + 1]));
				t.Rows.Add(row);
			}
			return t;
		}

		/// <summary>
		/// The new() constraint lets one helper build any band type; controls keep the positions
		/// they were created with, relative to the band.
		/// </summary>
		public static T NewBand<T>(float height, params XRControl[] controls) where T : Band, new() {
			var b = new T { HeightF = height };
			b.Controls.AddRange(controls);
			return b;
		}

		/// <summary>The crack classes as the capture screen names them; the unspecified one by the picture's free text.</summary>
		public static string CrackClassExpression() => "Iif(" + string.Join(", ", EnumMapper.GetEnumMap<Rissklasse>().Select(p => $"[Rissklasse] = '{p.Key}', " +
			(p.Key == Rissklasse.Unspecified ? "[Picture.FreitextRissklasse]" : "'" + p.Value.Replace("'", "''") + "'"))) + ", '')";

		/// <summary>
		/// Lists the display texts of the crack-class map in map order, leaving out Unspecified,
		/// which has no fixed text to explain.
		/// </summary>
		public static string CrackClassLegend() => "Legende Rissklassen: " + string.Join(", ", EnumMapper.GetEnumMap<Rissklasse>().Where(p => p.Key != Rissklasse.Unspecified).Select(p => p.Value));

		/// <summary>The section's heading, which is also its bookmark.</summary>
		public static ReportHeaderBand Head(string title, float height, params XRControl[] more) {
			// The title is 35 high in bold 18 pt; a literal title set as Bookmark on the band
			// makes the section appear in the document map; any further controls are laid out by
			// their own coordinates below it.
			var b = Set(NewBand<ReportHeaderBand>(height, Label(title, 0, 0, Width, 35, ArialFont(18, true))), "Bookmark", title);
			b.Controls.AddRange(more);
			return b;
		}

		/// <summary>Bands printed for each item of a list the current row holds.</summary>
		public static DetailReportBand Sub(string dataMember, params Band[] bands) {
			// DataMember names a list property of the current row, and the bands inside print once
			// for each item of that list.
			var d = new DetailReportBand { DataMember = dataMember };
			d.Bands.AddRange(bands);
			return d;
		}

		/// <summary>
		/// The label takes 500 and the page info 167, filling the 667 width; with the page info's
		/// default kind, {0} receives the current page and {1} the page count, and an '=' text is
		/// bound through Label.
		/// </summary>
		public static PageFooterBand Footer(string text) => NewBand<PageFooterBand>(30, Label(text, 0, 8, 500, 20, ArialFont(8)),
			new XRPageInfo { LocationF = new PointF(500, 8), SizeF = new SizeF(167, 20), Font = ArialFont(8), TextFormatString = "Seite {0} von {1}", TextAlignment = TextAlignment.TopRight });
	}

	/// <summary>Title page (two pages: the title, then the expert and the office); data: the protocol.</summary>
	public class Titelblatt : XtraReport {
		/// <summary>
		/// The detail band holds the title lines; the report footer holds the expert block and
		/// prints once after the detail rows.
		/// </summary>
		public Titelblatt() {
			var title = Blocks.NewBand<DetailBand>(700,
				Blocks.CenteredLabel("=[Titel]", 200, 50, Blocks.ArialFont(24, true)),
				Blocks.CenteredLabel("=[Objekt.Kurzbezeichnung]", 320, 30, Blocks.ArialFont(16, true)),
				Blocks.CenteredLabel("=[Objekt.Bezeichnung]", 360, 60, Blocks.ArialFont(14)),
				Blocks.CenteredLabel("=Concat([Commission.Auftragsnummer], ' ', [Commission.Bezeichnung])", 460, 25, Blocks.ArialFont(12)),
				Blocks.CenteredLabel("=[Bezeichnung]", 490, 25, Blocks.ArialFont(12)),
				Blocks.CenteredLabel("=FormatString('Augenschein vom {0:dd.MM.yyyy}', [DatumAugenschein])", 540, 25, Blocks.ArialFont(12)));
			// Breaking after the title band pushes the expert block onto a second page, which
			// gives the two pages of the layout.
			title.PageBreak = PageBreak.AfterBand;
			Blocks.Page(this, title, Blocks.NewBand<ReportFooterBand>(400,
				Blocks.Label("Experte", 0, 0, Blocks.Width, 30, Blocks.ArialFont(14, true)),
				Blocks.PictureBox("[ExperteFoto]", 0, 40, 150, 200),
				Blocks.Label("=[Experte]", 180, 40, 487, 22, Blocks.ArialFont(11, true)),
				Blocks.Label("=[ExperteZeile2]", 180, 62, 487),
				Blocks.Label("=[ExperteZeile3]", 180, 84, 487),
				Blocks.Label("=[Buerostandort.Adresse]", 180, 120, 487, 80)));
		}
	}

	/// <summary>Imprint (one page); data: the protocol.</summary>
	public class Impressum : XtraReport {
		/// <summary>
		/// The second caption is itself an expression, so the client row's label comes from
		/// BezeichnungAuftraggeber; seven pairs give a 154-high table within the 600-high band.
		/// </summary>
		public Impressum() {
			Blocks.Page(this, Blocks.NewBand<DetailBand>(600,
				Blocks.Label("Impressum", 0, 0, Blocks.Width, 35, Blocks.ArialFont(18, true)),
				Blocks.CaptionTable(60,
					"Auftrag", "=Concat([Commission.Auftragsnummer], ' ', [Commission.Bezeichnung])",
					"=[BezeichnungAuftraggeber]", "=[Commission.Auftraggeber]",
					"Kontaktperson", "=[Commission.Kontaktperson]",
					"Auftragserteilung", "=FormatString('{0:dd.MM.yyyy}', [Commission.Auftragserteilung])",
					"Protokoll", "=[Bezeichnung]",
					"Bearbeitung", "=[Experte]",
					"Ersteller", "=[Buerostandort.Adresse]")));
		}
	}

	/// <summary>Table of contents (one page); data: a TOCDataSource.</summary>
	public class TOC : XtraReport {
		/// <summary>
		/// The header bookmarks "Inhaltsverzeichnis" and shows the protocol's name. Each entry of
		/// Sections then prints its Title in 567 and its PageNo right-aligned in the last 100.
		/// </summary>
		public TOC() {
			Blocks.Page(this, Blocks.Head("Inhaltsverzeichnis", 80, Blocks.Label("=[Protocol.Bezeichnung]", 0, 40, Blocks.Width, 25, Blocks.ArialFont(12))),
				Blocks.Sub("Sections", Blocks.NewBand<DetailBand>(25, Blocks.Label("=[Title]", 0, 0, 567, 22, Blocks.ArialFont(11)), Blocks.Label("=[PageNo]", 567, 0, 100, 22, Blocks.ArialFont(11), TextAlignment.TopRight))));
		}
	}

	/// <summary>Information page: the survey's facts and the commission's text blocks; data: the protocol.</summary>
	public class Informationsseite : XtraReport {
		public Informationsseite() {
			// The owner row binds both its caption and its value to PrintEigentuemer, so when the
			// flag is off the row prints blank. The eleven pairs start at 242 high and grow with
			// their text. After the facts, each of the commission's text block links prints its
			// Titel in bold above its Text.
			Blocks.Page(this, Blocks.Head("Informationsseite", 60), Blocks.NewBand<DetailBand>(300, Blocks.CaptionTable(0,
					"Auftrag", "=Concat([Commission.Auftragsnummer], ' ', [Commission.Bezeichnung])",
					"=[BezeichnungAuftraggeber]", "=[Commission.Auftraggeber]",
					"=Iif([PrintEigentuemer], [BezeichnungEigentuemer], '')", "=Iif([PrintEigentuemer], [Objekt.Eigentuemer], '')",
					"Objekt", "=Concat([Objekt.Kurzbezeichnung], ' ', [Objekt.Bezeichnung])",
					"Augenschein", "=FormatString('{0:dd.MM.yyyy}', [DatumAugenschein])",
					"Aufnahme", "=Concat(FormatString('{0:dd.MM.yyyy}', [Aufnahmedatum]), Iif([IsAufnahmezeitEnabled], FormatString(', {0:HH:mm} bis {1:HH:mm} Uhr', [AufnahmedatumVon], [AufnahmedatumBis]), ''))",
					"Anwesend", "=Concat(Iif([IsAnwesendEigentuemerin], 'Eigentümerin; ', ''), Iif([IsAnwesendVertreterEigentuemer], 'Vertreter Eigentümer; ', ''), Iif([IsAnwesendAusfAmt], 'Ausführendes Amt; ', ''), Iif([IsAnwesendKeine], 'Keine; ', ''), [AndereAnwesende])",
					"Orientierung", "=Concat(Iif([IsOrientierungSchriftlich], 'schriftlich; ', ''), Iif([IsOrientierungMuendlich], 'mündlich; ', ''), Iif([IsOrientierungAuftraggeber], 'durch Auftraggeber', ''))",
					"Untersuchungsgegenstand", "=Concat(Iif([IsUntersuchungsgegenstandErschuetterungen], 'Erschütterungen; ', ''), Iif([IsUntersuchungsgegenstandRisse], 'Risse; ', ''), Iif([IsUntersuchungsgegenstandSetzungen], 'Setzungen; ', ''), Iif([IsUntersuchungsgegenstaneFeuchtigkeit], 'Feuchtigkeit; ', ''), Iif([IsUntersuchungsgegenstandSchaeden], 'Schäden; ', ''), Iif([IsUntersuchungsgegenstandFahrspuren], 'Fahrspuren; ', ''), Iif([IsUntersuchungsgegenstandVerschmutzungsgrad], 'Verschmutzungsgrad; ', ''), Iif([IsUntersuchungsgegenstandAllgZustand], 'Allgemeiner Zustand; ', ''), [AndererUntersuchungsgegenstand], ' ', [AndererUntersuchungsgegenstand2])",
					"Zustandsprotokolle", "=Concat(Iif([IsZustandsprotokolleInnenraeume], 'Innenräume; ', ''), Iif([IsZustandsprotokolleFassaden], 'Fassaden; ', ''), Iif([IsZustandsprotokolleGleisanlagen], 'Gleisanlagen; ', ''), Iif([IsZustandsprotokolleAussenanlagen], 'Aussenanlagen; ', ''), Iif([IsZustandsprotokolleStrassen], 'Strassen; ', ''), Iif([IsZustandsprotokolleKunstbauten], 'Kunstbauten; ', ''), Iif([IsZustandsprotokolleEntwaesserungsanlagen], 'Entwässerungsanlagen; ', ''), [AnderesObjekt], ' ', [AnderesObjekt2])",
					"Experte", "=[Experte]")),
				Blocks.Sub("Commission.TextbausteinLinks", Blocks.NewBand<DetailBand>(50, Blocks.Label("=[Titel]", 0, 5, Blocks.Width, 20, Blocks.ArialFont(10, true)), Blocks.Label("=[Text]", 0, 27, Blocks.Width, 20, Blocks.ArialFont(10)))),
				Blocks.Footer("=[Commission.Bezeichnung]"));
		}
	}

	/// <summary>One condition protocol: its pictures with their flags and the detail pictures shown in the report; data: a ZustandsprotokollCollection.</summary>
	public class Zustandsprotokoll : XtraReport {
		public Zustandsprotokoll() {
			// The detail band's visibility is bound to ShowInReport, so only detail pictures
			// flagged for the report print; the heading joins the detail number with the crack
			// class text built by CrackClassExpression.
			var detail = Blocks.Set(Blocks.NewBand<DetailBand>(160,
				Blocks.PictureBox("[Image]", 20, 5, 200, 150),
				Blocks.Label("=Concat('Detail ', [Number], ', Rissklasse: ', " + Blocks.CrackClassExpression() + ")", 240, 5, 427, 20, Blocks.ArialFont(10, true)),
				Blocks.Label("=[Bemerkungen]", 240, 27, 427, 20, Blocks.ArialFont(10))), "Visible", "=[ShowInReport]");
			var picture = Blocks.PictureBox("[Image]", 0, 58, 400, 300); // drawn with its flags where this class runs, plain from the layout alone
			// Before each picture prints, its bound image is replaced by
			// ReportUtil.ImageWithFlags. That call receives the current row of the enclosing
			// detail report over Pictures, cast to Picture.
			picture.BeforePrint += (s, e) => picture.Image = ReportUtil.ImageWithFlags((Picture)picture.Report.GetCurrentRow());
			// The section bookmark here is an expression on SectionTitle, not a literal as in
			// Head. DetailPictures is nested inside Pictures, so each picture's details follow it
			// directly. The legend footer prints only when PrintLegende is set.
			Blocks.Page(this, Blocks.Set(Blocks.NewBand<ReportHeaderBand>(70, Blocks.Label("=[SectionTitle]", 0, 0, Blocks.Width, 35, Blocks.ArialFont(18, true)), Blocks.Label("=[ObjektDisplayName]", 0, 40, Blocks.Width, 25, Blocks.ArialFont(12))), "Bookmark", "=[SectionTitle]"),
				Blocks.Sub("Pictures",
					Blocks.NewBand<DetailBand>(400,
						Blocks.Label("=Concat('Bild ', [Number], ': ', [Bezeichnung], ' ', [BezeichnungZusatz])", 0, 10, Blocks.Width, 22, Blocks.ArialFont(11, true)),
						Blocks.Label("=Concat('Stockwerk: ', [Stockwerk], '   Ausrichtung: ', [Ausrichtung], '   Kilometrierung: ', [Kilometrierung], '   Strassenabschnitt: ', [Strassenabschnitt])", 0, 34, Blocks.Width, 20, Blocks.ArialFont(9)),
						picture,
						Blocks.Label("=[Bemerkungen]", 0, 362, Blocks.Width, 20, Blocks.ArialFont(10))),
					Blocks.Sub("DetailPictures", detail)),
				Blocks.Set(Blocks.NewBand<ReportFooterBand>(40, Blocks.Label(Blocks.CrackClassLegend(), 0, 10, Blocks.Width, 20, Blocks.ArialFont(9))), "Visible", "=[PrintLegende]"),
				Blocks.Footer("=[ErstellerString]"));
		}
	}

	/// <summary>Closing remarks with the expert's signature; data: the protocol.</summary>
	public class Schlussbemerkung : XtraReport {
		public Schlussbemerkung() {
			// The whole page sits in the 400-high heading band, so it prints once per report. The
			// signature image lies between the place and date line and the expert's name lines.
			Blocks.Page(this, Blocks.Head("Schlussbemerkung", 400,
				Blocks.Label("=FormatString('Der Zustand des Objekts {0} wurde am {1:dd.MM.yyyy} durch {2} aufgenommen und in diesem Protokoll mit Bildern festgehalten.', [Objekt.Kurzbezeichnung], [DatumAugenschein], [Experte])", 0, 50, Blocks.Width, 40, Blocks.ArialFont(10)),
				Blocks.Label("=Concat([Buerostandort.Ort], ', ', FormatString('{0:dd.MM.yyyy}', [Aufnahmedatum]))", 0, 120, Blocks.Width, 20, Blocks.ArialFont(10)),
				Blocks.PictureBox("[ExperteUnterschrift]", 0, 150, 200, 80),
				Blocks.Label("=[Experte]", 0, 240, Blocks.Width, 20, Blocks.ArialFont(10, true)),
				Blocks.Label("=[ExperteZeile2]", 0, 262, Blocks.Width),
				Blocks.Label("=[ExperteZeile3]", 0, 284, Blocks.Width)),
				Blocks.Footer("=[Commission.Bezeichnung]"));
		}
	}

	/// <summary>The protocol's additional pictures; data: the protocol.</summary>
	public class ZusatzbilderReport : XtraReport {
		public ZusatzbilderReport() {
			// Each additional picture gets a 420-high band; its 500 by 375 box keeps a 4:3 frame
			// below its name and title.
			Blocks.Page(this, Blocks.Head("Zusatzbilder", 50),
				Blocks.Sub("AdditionalPictures", Blocks.NewBand<DetailBand>(420,
					Blocks.Label("=Concat([Name], ' ', [Title])", 0, 10, Blocks.Width, 22, Blocks.ArialFont(11, true)),
					Blocks.PictureBox("[Image]", 0, 35, 500, 375))),
				Blocks.Footer("=[Commission.Bezeichnung]"));
		}
	}
}
