// The seven protocol reports each client ships (ReportSection names them); compiled into every client's
// report assembly. Plain layouts: bands with labels and pictures bound to the data ReportUtil hands
// them, one bookmark per section listed in the table of contents.
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using IxreTro.Module.Win.Reports;
using PririRa.BO;

namespace IxreTro.Reports {
	/// <summary>Building blocks of the layouts, in hundredths of an inch on A4.</summary>
	static class R {
		public const float W = 667; // width between the margins
		const TextAlignment Center = TextAlignment.TopCenter;

		public static Font F(float size, bool bold = false) => new Font("Arial", size, bold ? FontStyle.Bold : FontStyle.Regular);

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

		public static XRLabel L(string text, float x, float y, float w, float h = 20, Font font = null, TextAlignment align = TextAlignment.TopLeft) =>
			Set(new XRLabel { LocationF = new PointF(x, y), SizeF = new SizeF(w, h), Font = font, TextAlignment = align, Multiline = true }, "Text", text);

		public static XRLabel C(string text, float y, float h, Font font) => L(text, 0, y, W, h, font, Center);

		public static XRPictureBox P(string expression, float x, float y, float w, float h) {
			var p = new XRPictureBox { LocationF = new PointF(x, y), SizeF = new SizeF(w, h), Sizing = ImageSizeMode.ZoomImage };
			p.ExpressionBindings.Add(new ExpressionBinding("Image", expression));
			return p;
		}

		/// <summary>A table of (caption, value) rows that grow with their text.</summary>
		public static XRTable T(float y, params string[] captionsAndValues) {
			var t = new XRTable { LocationF = new PointF(0, y), SizeF = new SizeF(W, captionsAndValues.Length * 11) };
			for (int i = 0; i + 1 < captionsAndValues.Length; i += 2) {
				var row = new XRTableRow { SizeF = new SizeF(W, 22) };
				row.Controls.Add(Set(new XRTableCell { SizeF = new SizeF(230, 22), Font = F(10, true) }, "Text", captionsAndValues[i]));
				row.Controls.Add(Set(new XRTableCell { SizeF = new SizeF(W - 230, 22), Font = F(10), Multiline = true }, "Text", captionsAndValues[i + 1]));
				t.Rows.Add(row);
			}
			return t;
		}

		public static T B<T>(float height, params XRControl[] controls) where T : Band, new() {
			var b = new T { HeightF = height };
			b.Controls.AddRange(controls);
			return b;
		}

		/// <summary>The section's heading, which is also its bookmark.</summary>
		public static ReportHeaderBand Head(string title, float height, params XRControl[] more) {
			var b = Set(B<ReportHeaderBand>(height, L(title, 0, 0, W, 35, F(18, true))), "Bookmark", title);
			b.Controls.AddRange(more);
			return b;
		}

		/// <summary>Bands printed for each item of a list the current row holds.</summary>
		public static DetailReportBand Sub(string dataMember, params Band[] bands) {
			var d = new DetailReportBand { DataMember = dataMember };
			d.Bands.AddRange(bands);
			return d;
		}

		public static PageFooterBand Footer(string text) => B<PageFooterBand>(30, L(text, 0, 8, 500, 20, F(8)),
			new XRPageInfo { LocationF = new PointF(500, 8), SizeF = new SizeF(167, 20), Font = F(8), TextFormatString = "Seite {0} von {1}", TextAlignment = TextAlignment.TopRight });
	}

	/// <summary>Title page (two pages: the title, then the expert and the office); data: the protocol.</summary>
	public class Titelblatt : XtraReport {
		public Titelblatt() {
			var title = R.B<DetailBand>(700,
				R.C("=[Titel]", 200, 50, R.F(24, true)),
				R.C("=[Objekt.Kurzbezeichnung]", 320, 30, R.F(16, true)),
				R.C("=[Objekt.Bezeichnung]", 360, 60, R.F(14)),
				R.C("=Concat([Commission.Auftragsnummer], ' ', [Commission.Bezeichnung])", 460, 25, R.F(12)),
				R.C("=[Bezeichnung]", 490, 25, R.F(12)),
				R.C("=FormatString('Augenschein vom {0:dd.MM.yyyy}', [DatumAugenschein])", 540, 25, R.F(12)));
			title.PageBreak = PageBreak.AfterBand;
			R.Page(this, title, R.B<ReportFooterBand>(400,
				R.L("Experte", 0, 0, R.W, 30, R.F(14, true)),
				R.P("[ExperteFoto]", 0, 40, 150, 200),
				R.L("=[Experte]", 180, 40, 487, 22, R.F(11, true)),
				R.L("=[ExperteZeile2]", 180, 62, 487),
				R.L("=[ExperteZeile3]", 180, 84, 487),
				R.L("=[Buerostandort.Adresse]", 180, 120, 487, 80)));
		}
	}

	/// <summary>Imprint (one page); data: the protocol.</summary>
	public class Impressum : XtraReport {
		public Impressum() {
			R.Page(this, R.B<DetailBand>(600,
				R.L("Impressum", 0, 0, R.W, 35, R.F(18, true)),
				R.T(60,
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
		public TOC() {
			R.Page(this, R.Head("Inhaltsverzeichnis", 80, R.L("=[Protocol.Bezeichnung]", 0, 40, R.W, 25, R.F(12))),
				R.Sub("Sections", R.B<DetailBand>(25, R.L("=[Title]", 0, 0, 567, 22, R.F(11)), R.L("=[PageNo]", 567, 0, 100, 22, R.F(11), TextAlignment.TopRight))));
		}
	}

	/// <summary>Information page: the survey's facts and the commission's text blocks; data: the protocol.</summary>
	public class Informationsseite : XtraReport {
		public Informationsseite() {
			R.Page(this, R.Head("Informationsseite", 60), R.B<DetailBand>(300, R.T(0,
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
				R.Sub("Commission.TextbausteinLinks", R.B<DetailBand>(50, R.L("=[Titel]", 0, 5, R.W, 20, R.F(10, true)), R.L("=[Text]", 0, 27, R.W, 20, R.F(10)))),
				R.Footer("=[Commission.Bezeichnung]"));
		}
	}

	/// <summary>One condition protocol: its pictures with their flags and the detail pictures shown in the report; data: a ZustandsprotokollCollection.</summary>
	public class Zustandsprotokoll : XtraReport {
		public Zustandsprotokoll() {
			var detail = R.Set(R.B<DetailBand>(160,
				R.P("[Image]", 20, 5, 200, 150),
				R.L("=Concat('Detail ', [Number], ', Rissklasse: ', [Rissklasse])", 240, 5, 427, 20, R.F(10, true)),
				R.L("=[Bemerkungen]", 240, 27, 427, 20, R.F(10))), "Visible", "=[ShowInReport]");
			var picture = R.P("[Image]", 0, 58, 400, 300); // drawn with its flags where this class runs, plain from the layout alone
			picture.BeforePrint += (s, e) => picture.Image = ReportUtil.ImageWithFlags((Picture)picture.Report.GetCurrentRow());
			R.Page(this, R.Set(R.B<ReportHeaderBand>(70, R.L("=[SectionTitle]", 0, 0, R.W, 35, R.F(18, true)), R.L("=[ObjektDisplayName]", 0, 40, R.W, 25, R.F(12))), "Bookmark", "=[SectionTitle]"),
				R.Sub("Pictures",
					R.B<DetailBand>(400,
						R.L("=Concat('Bild ', [Number], ': ', [Bezeichnung], ' ', [BezeichnungZusatz])", 0, 10, R.W, 22, R.F(11, true)),
						R.L("=Concat('Stockwerk: ', [Stockwerk], '   Ausrichtung: ', [Ausrichtung], '   Kilometrierung: ', [Kilometrierung], '   Strassenabschnitt: ', [Strassenabschnitt])", 0, 34, R.W, 20, R.F(9)),
						picture,
						R.L("=[Bemerkungen]", 0, 362, R.W, 20, R.F(10))),
					R.Sub("DetailPictures", detail)),
				R.Set(R.B<ReportFooterBand>(40, R.L("Legende Rissklassen: Fein, Mittel, Breit, Klaffend", 0, 10, R.W, 20, R.F(9))), "Visible", "=[PrintLegende]"),
				R.Footer("=[ErstellerString]"));
		}
	}

	/// <summary>Closing remarks with the expert's signature; data: the protocol.</summary>
	public class Schlussbemerkung : XtraReport {
		public Schlussbemerkung() {
			R.Page(this, R.Head("Schlussbemerkung", 400,
				R.L("=FormatString('Der Zustand des Objekts {0} wurde am {1:dd.MM.yyyy} durch {2} aufgenommen und in diesem Protokoll mit Bildern festgehalten.', [Objekt.Kurzbezeichnung], [DatumAugenschein], [Experte])", 0, 50, R.W, 40, R.F(10)),
				R.L("=Concat([Buerostandort.Ort], ', ', FormatString('{0:dd.MM.yyyy}', [Aufnahmedatum]))", 0, 120, R.W, 20, R.F(10)),
				R.P("[ExperteUnterschrift]", 0, 150, 200, 80),
				R.L("=[Experte]", 0, 240, R.W, 20, R.F(10, true)),
				R.L("=[ExperteZeile2]", 0, 262, R.W),
				R.L("=[ExperteZeile3]", 0, 284, R.W)),
				R.Footer("=[Commission.Bezeichnung]"));
		}
	}

	/// <summary>The protocol's additional pictures; data: the protocol.</summary>
	public class ZusatzbilderReport : XtraReport {
		public ZusatzbilderReport() {
			R.Page(this, R.Head("Zusatzbilder", 50),
				R.Sub("AdditionalPictures", R.B<DetailBand>(420,
					R.L("=Concat([Name], ' ', [Title])", 0, 10, R.W, 22, R.F(11, true)),
					R.P("[Image]", 0, 35, 500, 375))),
				R.Footer("=[Commission.Bezeichnung]"));
		}
	}
}
