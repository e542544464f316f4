using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.BaseImpl;
using IxreTro.Module;
using IxreTro.Module.DatabaseUpdate;
using PririRa.Shared;
using Xunit;

namespace IxreTro.Tests
{
    /// <summary>The client's report assembly imported by the updater, and the protocol reports made from it.</summary>
    public class ReportTests : IDisposable
    {
        /// <summary>The test assembly is an exe: run once, it becomes the entry assembly, so the updater finds Reports/ beside it.</summary>
        public static void Main() { }

        static ReportTests() { new IxreTroModule().Dispose(); }

        readonly string dir = Path.Combine(Path.GetTempPath(), "ixretro-" + Guid.NewGuid().ToString("N"));
        readonly XPObjectSpaceProvider provider;

        public ReportTests()
        {
            if (Assembly.GetEntryAssembly() == null) AppDomain.CurrentDomain.ExecuteAssembly(GetType().Assembly.Location);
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
            provider = new XPObjectSpaceProvider("Data Source=" + Path.Combine(dir, "db.sqlite"));
        }

        public void Dispose() { try { Directory.Delete(dir, true); } catch (IOException) { } }

        IObjectSpace Update()
        {
            var os = provider.CreateObjectSpace();
            new Updater(os, new Version(1, 0)).UpdateDatabaseAfterUpdateSchema();
            return os;
        }

        [Fact]
        public void UpdaterImportsTheClientsReportsOnce()
        {
            var os = Update();
            Assert.Equal(Enum.GetNames(typeof(ReportSection)).Select(n => "FENROMEX." + n).OrderBy(n => n),
                os.GetObjects<ReportDataV2>().Select(r => r.DisplayName).OrderBy(n => n));
            Assert.True(File.Exists(Path.Combine(SharedUtil.AssetsFolder, SharedUtil.WatermarkImpressum)));

            Directory.Delete(SharedUtil.ReportRepxFolder, true);
            Update(); // no report assembly is newer: nothing is written or imported
            Assert.False(Directory.Exists(SharedUtil.ReportRepxFolder));
            Assert.Equal(7, provider.CreateObjectSpace().GetObjects<ReportDataV2>().Count);
        }
    }
}
