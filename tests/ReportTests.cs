/*
 * Runs the database updater and the report generator end to end, on a temporary folder and SQLite
 * file. The constructor makes the test assembly the entry assembly and places the Windows reports
 * assembly in a private SharedUtil field. It also sets the client name and redirects every folder
 * into the temporary directory. Update runs the updater, which imports the client's reports as
 * ReportDataV2 rows. The report test exports the generated report to PDF and reads it back with
 * PdfPig. It checks text, images, watermarks, bookmarks and page numbers while the custom settings
 * switch sections on and off.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.XtraReports.UI;
using IxreTro.Module;
using IxreTro.Module.DatabaseUpdate;
using IxreTro.Module.Win.Reports;
using PririRa.BO;
using PririRa.Shared;
using UglyToad.PdfPig;
using Xunit;

namespace IxreTro.Tests
{
    /// <summary>The client's report assembly imported by the updater, and the protocol reports made from it.</summary>
    public partial class ReportTests : IDisposable
    {
        /// <summary>The test assembly is an exe: run once, it becomes the entry assembly, so the updater finds Reports/ beside it.</summary>
        public static void Main() { }

        /// <summary>
        /// The same module construction as in the data layer tests, done once for this class.
        /// </summary>
        static ReportTests() { new IxreTroModule().Dispose(); }

        readonly string dir = Path.Combine(Path.GetTempPath(), "ixretro-" + Guid.NewGuid().ToString("N"));
        readonly XPObjectSpaceProvider provider;

        public ReportTests()
        {
            // When there is no entry assembly, as under a test host, running this assembly's empty
            // Main in the current domain supplies one. When there is already one, the step is
            // skipped.
            if (Assembly.GetEntryAssembly() == null) AppDomain.CurrentDomain.ExecuteAssembly(GetType().Assembly.Location);
            // Reflection assigns the Windows reports assembly to the private static field
            // winModuleAssembly.
            typeof(SharedUtil).GetField("winModuleAssembly", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, typeof(IxreTro.Module.Win.Reports.ReportUtil).Assembly);
            SharedUtil.ClientName = "FENROMEX";
            SharedUtil.LocalAppDataClient = dir;
            SharedUtil.ImagesFolder = Path.Combine(dir, "Images");
            SharedUtil.ReportRepxFolder = Path.Combine(dir, "ReportRepx");
            SharedUtil.AssetsFolder = Path.Combine(dir, "Assets");
            SharedUtil.TempFolder = Path.Combine(dir, "Temp");
            SharedUtil.DefaultExtPicFolder = Path.Combine(dir, "ExtPic");
            ImageIO.StoredPictureHeight = 300;
            Directory.CreateDirectory(SharedUtil.ImagesFolder);
            Directory.CreateDirectory(SharedUtil.AssetsFolder);
            // ReportRepx, Temp and ExtPic are not created here. The updater test relies on
            // ReportRepx existing only after reports are written.
            provider = new XPObjectSpaceProvider("Data Source=" + Path.Combine(dir, "db.sqlite"));
        }

        public void Dispose() { try { Directory.Delete(dir, true); } catch (IOException) { } }

        IObjectSpace Update()
        {
            var os = provider.CreateObjectSpace();
            // Runs the updater with version 1.0 and returns the object space so the caller can
            // read what it wrote.
            new Updater(os, new Version(1, 0)).UpdateDatabaseAfterUpdateSchema();
            return os;
        }

        [Fact]
        public void UpdaterImportsTheClientsReportsOnce()
        {
            var os = Update();
            // There must be one ReportDataV2 per ReportSection name, each prefixed with the client
            // name and a dot.
            Assert.Equal(Enum.GetNames(typeof(ReportSection)).Select(n => "FENROMEX." + n).OrderBy(n => n),
                os.GetObjects<ReportDataV2>().Select(r => r.DisplayName).OrderBy(n => n));
            Assert.True(File.Exists(Path.Combine(SharedUtil.AssetsFolder, SharedUtil.WatermarkImpressum)));

            // Removing the folder shows whether the second run writes again: the folder must not
            // come back and no rows may be added. The 7 equals the number of section names matched
            // by the first assertion.
            Directory.Delete(SharedUtil.ReportRepxFolder, true);
            Update(); // no report assembly is newer: nothing is written or imported
            Assert.False(Directory.Exists(SharedUtil.ReportRepxFolder));
            Assert.Equal(7, provider.CreateObjectSpace().GetObjects<ReportDataV2>().Count);
        }

        [Fact]
        public void ReportArchiveHoldsReportsWithAndWithoutAModule()
        {
            var os = provider.CreateObjectSpace();
            os.CreateObject<ReportDataV2>().DisplayName = "FENROMEX.TOC";
            os.CreateObject<ReportDataV2>().DisplayName = "Eigener";
            // One byte of content is enough, since only the archive entries are checked.
            foreach (var r in os.GetObjects<ReportDataV2>()) r.Content = new byte[] { 1 };
            os.CommitChanges();
            // The archive lands in the client's local data folder as Reports_*.zip. A name with a
            // prefix before the dot becomes that folder with the rest as the file name. A name
            // without a dot gets a folder of its own name.
            SharedUtil.CreateReportArchive(os);
            using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipFile(Directory.GetFiles(dir, "Reports_*.zip").Single()))
                Assert.Equal(new[] { "Eigener/Eigener.repx", "FENROMEX/TOC.repx" }, zip.Cast<ICSharpCode.SharpZipLib.Zip.ZipEntry>().Where(e => e.IsFile).Select(e => e.Name).OrderBy(n => n));
        }

        /// <summary>The PDF's text, page by page; written where the commission view writes it (a folder literally so named on Linux).</summary>
        string Pdf => Path.Combine(dir, @"C:\Temp\IxreTro", "Berichtbez.pdf");

        string[] ExportPdf(XtraReport report)
        {
            // On Windows, Path.Combine drops dir because the second argument is rooted, so the
            // file goes to that absolute path.
            var file = Pdf;
            report.ExportToPdf(file);
            using (var pdf = PdfDocument.Open(file))
                return pdf.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))).ToArray();
        }

        [Fact]
        public void ProtocolReportFollowsTheSettings()
        {
            var os = Update();
            var prot = os.GetObjects<Protocol>().Single();
            foreach (var d in prot.Pictures.SelectMany(p => p.DetailPictures))
            {
                d.ShowInReport = d.Number == 1; // Breit and Klaffend, not Fein and Mittel; Breit made the picture's free text
                // The picture's free text takes the place of the crack class in the report, so
                // "Rissklasse: Wasserflecken" is expected.
                if (d.Rissklasse == Rissklasse.Breit) { d.Rissklasse = Rissklasse.Unspecified; d.Picture.FreitextRissklasse = "Wasserflecken"; }
            }
            // Reuses the expert photo as the image of an additional picture, so the Zusatzbilder
            // section has content.
            new AdditionalPicture(os.GetUnitOfWork()) { Protocol = prot, Name = "Zusatzbild", Image = prot.ExperteFoto };
            var settings = os.GetCustomSettings(); // everything on
            // The section is the part of DisplayName after the dot, so "X.TOC" maps TOC to that
            // report's key, which the generator receives.
            var map = os.GetObjects<ReportDataV2>().ToDictionary(r => (ReportSection)Enum.Parse(typeof(ReportSection), r.DisplayName.Split('.')[1]), r => r.Oid);

            var report = ReportUtil.Instance.GenerateProtocolReport(prot, settings, map);
            var pages = ExportPdf(report);
            var text = string.Join(" ", pages);
            foreach (var t in new[] { "Berichttitel", "Objektbez", "Auf123", "BezAuftraggeber", "AndereAnw", "Rissklasse: Klaffende Risse", "Rissklasse: Wasserflecken", "Übrige Schäden", "ExperteZ3", "Zusatzbild" })
                Assert.Contains(t, text);
            Assert.DoesNotContain("Rissklasse: Fein", text);
            using (var pdf = PdfDocument.Open(Pdf))
            {
                // PdfPig numbers pages from 1, so GetPage(6) is report page index 5.
                Assert.True(pdf.GetPage(6).GetImages().First().TryGetPng(out var png)); // picture 2, drawn by ReportUtil.ImageWithFlags
                var flagged = new Bitmap(new MemoryStream(png));
                Assert.NotEqual(flagged.GetPixel(400, 300), flagged.GetPixel(100, 550)); // its first flag at (0.1, 0.9)
            }
            // With everything switched on, pages 0 and 2 carry a watermark.
            Assert.Equal(new[] { 0, 2 }, Enumerable.Range(0, report.Pages.Count).Where(i => report.Pages[i].Watermark != null));
            var marks = report.PrintingSystem.Document.BookmarkNodes;
            Assert.Equal(new[] { "Inhaltsverzeichnis", "Informationsseite", "Zustandsprotokolle Fassaden", "Zustandsprotokolle Aussenanlagen", "Schlussbemerkung", "Zusatzbilder" }, marks.Select(b => b.Text));
            // The table of contents sits at page index 3. That page, pages[3], must list every
            // other bookmark followed by its 1-based page number.
            Assert.Equal(3, marks[0].PageIndex);
            foreach (var b in marks.Skip(1))
                Assert.Contains(b.Text + " " + (b.PageIndex + 1), pages[3]);
            // The footer reads "Seite n von total", where total is the number of exported pages.
            Assert.Contains("Seite 5 von " + pages.Length, pages[4]);

            // With all optional sections off, three bookmarks remain and no page has a watermark.
            settings.IsTitelblattActive = settings.IsImpressumActive = settings.IsTOCActive = settings.IsSchlussbemerkungActive = settings.IsZusatzbilderReportActive = false;
            report = ReportUtil.Instance.GenerateProtocolReport(prot, settings, map);
            text = string.Join(" ", ExportPdf(report));
            Assert.Equal(new[] { "Informationsseite", "Zustandsprotokolle Fassaden", "Zustandsprotokolle Aussenanlagen" }, report.PrintingSystem.Document.BookmarkNodes.Select(b => b.Text));
            Assert.All(report.Pages, p => Assert.Null(p.Watermark));
            Assert.DoesNotContain("Berichttitel", text);
            Assert.DoesNotContain("Zusatzbild", text);
            Assert.Contains("Objektbez", text);

            settings.IsTitelblattActive = settings.IsImpressumActive = true;
            settings.IsWatermarkTitelblattActive = false; // the Impressum keeps its own watermark switch
            report = ReportUtil.Instance.GenerateProtocolReport(prot, settings, map);
            // Only the watermark at index 2 remains after the title page's watermark is switched
            // off.
            Assert.Equal(new[] { 2 }, Enumerable.Range(0, report.Pages.Count).Where(i => report.Pages[i].Watermark != null));

            settings.IsTitelblattActive = false; // the Impressum is the first page
            report = ReportUtil.Instance.GenerateProtocolReport(prot, settings, map);
            // With no title page the Impressum moves to index 0 and keeps its watermark.
            Assert.Equal(new[] { 0 }, Enumerable.Range(0, report.Pages.Count).Where(i => report.Pages[i].Watermark != null));
        }
    }
}
