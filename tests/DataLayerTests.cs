/*
 * Tests the persistent business objects, the settings manager and the shared helpers against a
 * real SQLite file instead of mocks. xUnit builds a fresh class instance per test, so each test
 * gets its own temporary folder and database. The constructor points the static image and temp
 * folders of SharedUtil into that folder. Reads go through a new provider, so objects come back
 * from the file rather than from a session that still holds them, and that is what makes the
 * round-trip assertions meaningful. Dispose removes the folder afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using AutoMapper;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using FENNELIX.Settings;
using IxreTro.Module;
using PririRa.BO;
using PririRa.Shared;
using Xunit;

namespace IxreTro.Tests
{
    /// <summary>The business objects, settings and helpers on a temporary SQLite file.</summary>
    public class DataLayerTests : IDisposable
    {
        /// <summary>
        /// Runs once before any instance exists, because both steps set process-wide state: the
        /// module construction sets how keys are generated, and Mapper.Initialize registers the
        /// AutoMapper profiles of the shared assembly in the static mapper.
        /// </summary>
        static DataLayerTests()
        {
            new IxreTroModule().Dispose(); // sets the Oid mode the application uses
            Mapper.Initialize(cfg => cfg.AddProfiles(typeof(SharedUtil).Assembly));
        }

        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, so separate instances and runs get
        /// separate folders.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "ixretro-" + Guid.NewGuid().ToString("N"));
        readonly string connection;

        public DataLayerTests()
        {
            // These are static properties, so each test instance repoints them at its own folder
            // before any object writes an image.
            SharedUtil.ImagesFolder = Path.Combine(dir, "Images");
            SharedUtil.TempFolder = Path.Combine(dir, "Temp");
            Directory.CreateDirectory(SharedUtil.ImagesFolder);
            Directory.CreateDirectory(SharedUtil.TempFolder);
            // The stored height equals the 12-pixel height of the main test pictures, so heights
            // and widths read back can be compared with the originals.
            ImageIO.StoredPictureHeight = 12;
            connection = "Data Source=" + Path.Combine(dir, "db.sqlite");
        }

        /// <summary>
        /// An IOException, for example from a file still locked in the folder, makes cleanup give
        /// up silently instead of failing a test that already passed.
        /// </summary>
        public void Dispose() { try { Directory.Delete(dir, true); } catch (IOException) { } }

        /// <summary>
        /// Sets a fixed 96 dpi so the resolution of the test bitmaps does not depend on the machine
        /// running the test.
        /// </summary>
        static Bitmap Pic(int width, int height)
        {
            var b = new Bitmap(width, height);
            b.SetResolution(96, 96);
            return b;
        }

        /// <summary>A new data layer on the same file, so everything is read from the database.</summary>
        XPObjectSpaceProvider NewProvider() { return new XPObjectSpaceProvider(connection); }

        [Fact]
        public void ProtocolRoundTripAndAggregatedDelete()
        {
            // Objekt is never assigned here, so a new Protocol must already carry one. The commit
            // must also write the picture's image as <Oid>.jpg into the images folder.
            var os = NewProvider().CreateObjectSpace();
            var uow = os.GetUnitOfWork();
            var prot = new Protocol(uow) { Bezeichnung = "P1", ExperteFoto = Pic(3, 2) };
            prot.Objekt.Bezeichnung = "Haus";
            var pic = new Picture(uow) { Protocol = prot, Number = 1, Image = Pic(16, 12) };
            new DetailPicture(uow) { Picture = pic, Index = 1, Image = Pic(8, 6) };
            os.CommitChanges();
            var file = Path.Combine(SharedUtil.ImagesFolder, pic.Oid + ".jpg");
            Assert.True(File.Exists(file));

            // A second provider reads from the file. The back-references Objekt.Protocol and
            // DetailPicture.Picture must resolve to the very instances loaded here.
            var os2 = NewProvider().CreateObjectSpace();
            var p2 = os2.GetObjectByKey<Protocol>(prot.Oid);
            Assert.Equal("Haus", p2.Objekt.Bezeichnung);
            Assert.Same(p2, p2.Objekt.Protocol);
            Assert.Equal(3, p2.ExperteFoto.Width);
            var pic2 = p2.Pictures.Single();
            Assert.Equal(12, pic2.Image.Height);
            Assert.Same(pic2, pic2.DetailPictures.Single().Picture);

            // Only the protocol is deleted. Its Objekt, pictures and detail pictures are expected
            // to go with it, and so is the picture's image file.
            os2.Delete(p2);
            os2.CommitChanges();
            var os3 = NewProvider().CreateObjectSpace();
            foreach (var type in new[] { typeof(Protocol), typeof(Objekt), typeof(Picture), typeof(DetailPicture) })
                Assert.Equal(0, os3.GetObjectsCount(type, null));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void ReplacedImageOfASavedPictureIsWritten()
        {
            // The second commit on the same object space must write the replaced image of an
            // already saved picture. Its width, 32 instead of 16, tells the two images apart when
            // read back.
            var os = NewProvider().CreateObjectSpace();
            var pic = new Picture(os.GetUnitOfWork()) { Number = 1, Image = Pic(16, 12) };
            os.CommitChanges();
            pic.Image = Pic(32, 12);
            os.CommitChanges();
            Assert.Equal(32, NewProvider().CreateObjectSpace().GetObjectByKey<Picture>(pic.Oid).Image.Width);
        }

        [Fact]
        public void AnotherObjektOnASavedProtocolIsStoredFromEitherSide()
        {
            // The one-to-one link between Protocol and Objekt is set first through prot.Objekt and
            // later through third.Protocol. After each commit, a fresh read must show both sides
            // agreeing, and the Objekt that was displaced must end with a null Protocol.
            var os = NewProvider().CreateObjectSpace();
            var prot = new Protocol(os.GetUnitOfWork());
            var other = new Objekt(os.GetUnitOfWork()) { Bezeichnung = "Neu" };
            var third = new Objekt(os.GetUnitOfWork()) { Bezeichnung = "Dritt" };
            os.CommitChanges();
            prot.Objekt = other;
            os.CommitChanges();
            var p = NewProvider().CreateObjectSpace().GetObjectByKey<Protocol>(prot.Oid);
            Assert.Equal("Neu", p.Objekt.Bezeichnung);
            Assert.Same(p, p.Objekt.Protocol);
            third.Protocol = prot;
            os.CommitChanges();
            var read = NewProvider().CreateObjectSpace();
            p = read.GetObjectByKey<Protocol>(prot.Oid);
            Assert.Equal("Dritt", p.Objekt.Bezeichnung);
            Assert.Same(p, p.Objekt.Protocol);
            Assert.Null(read.GetObjectByKey<Objekt>(other.Oid).Protocol);
        }

        [Fact]
        public void HashValueTellsSmallImagesApart()
        {
            // Saving as PNG and loading from the stream means the hash is computed on decoded
            // images. The two 2x2 pictures differ only in pixel (0,0).
            Func<Color, Image> png = color =>
            {
                var b = Pic(2, 2);
                b.SetPixel(0, 0, color);
                var ms = new MemoryStream();
                b.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                return Image.FromStream(ms);
            };
            Assert.NotEqual(ImageIO.GetHashValue(png(Color.Red)), ImageIO.GetHashValue(png(Color.Blue)));
        }

        [Fact]
        public void DebugSeedDbFillsAnEmptyDatabase()
        {
            Assert.NotNull(typeof(IxreTro.Module.Win.IxreTroWindowsFormsModule).Assembly); // the program loads the module holding the sample pictures
            // Seeding twice and then finding exactly one commission means the second call must
            // leave an already filled database unchanged.
            SharedUtil.DebugSeedDb(NewProvider().CreateObjectSpace());
            SharedUtil.DebugSeedDb(NewProvider().CreateObjectSpace());

            var os = NewProvider().CreateObjectSpace();
            var commission = os.GetObjects<Commission>().Single();
            var prot = commission.Protocols.Single();
            Assert.Equal("Musterdorf", prot.Buerostandort.Ort);
            Assert.Equal("Objektbez", prot.Objekt.Bezeichnung);
            // Each of the two seeded pictures is expected to have two detail pictures.
            Assert.Equal(new[] { 2, 2 }, prot.Pictures.Select(p => p.DetailPictures.Count).ToArray());
            Assert.NotNull(prot.ExperteUnterschrift);
        }

        [Fact]
        public void SettingsAreStoredWithPerMachineOverride()
        {
            const string dirName = "General.Paths.Dir";
            // The setting is created through one data layer and read through another, so the value
            // must come from the database. Machine mode allows per-machine overrides.
            AppSettingsManager.GetInstance(NewProvider().DataLayer).EnsureSettingExists<StringSetting>(dirName, "C:/pics", "dir", SettingOverrideMode.Machine);

            var layer = NewProvider().DataLayer;
            var manager = AppSettingsManager.GetInstance(layer);
            manager.CurrentMachineName = "M1";
            Assert.Equal("C:/pics", manager.GetValue<string>(dirName));
            // A name with no stored setting returns the default passed in.
            Assert.Equal("none", manager.GetValue("General.Paths.Missing", "none"));

            // The override is added straight through a unit of work, bypassing the manager. That
            // is why ResetCache comes before the reads that must see it.
            using (var uow = new UnitOfWork(layer))
            {
                var setting = uow.Query<StringSetting>().Single(s => s.FullName == dirName);
                setting.OverrideSettings.Add(new StringSetting(uow) { MachineName = "M1", Value = "D:/m1" });
                uow.CommitChanges();
            }
            manager.ResetCache();
            Assert.Equal("D:/m1", manager.GetValue<string>(dirName));
            // Machine M2 has no override, so the base value comes back. The machine change is also
            // followed by ResetCache.
            manager.CurrentMachineName = "M2";
            manager.ResetCache();
            Assert.Equal("C:/pics", manager.GetValue<string>(dirName));
        }

        /// <summary>
        /// Builds a manager for one login on a new data layer. An empty role list is passed on as
        /// null, not as an empty array.
        /// </summary>
        AppSettingsManager LoginManager(string machine, string user, params string[] roles)
        {
            var manager = AppSettingsManager.GetInstance(NewProvider().DataLayer);
            manager.CurrentMachineName = machine;
            manager.CurrentUserName = user;
            manager.CurrentRoleNames = roles.Length == 0 ? null : roles;
            return manager;
        }

        [Fact]
        public void UserOverrideKeepsItsValueAndIsFoundOnTheMachine()
        {
            // MachineOrLogin permits user and role overrides. Setting the value twice for the same
            // user and machine must update a single override, as Assert.Single checks. A manager
            // on the same machine without a user still sees the base value 5.
            AppSettingsManager.GetInstance(NewProvider().DataLayer).EnsureSettingExists<IntSetting>("A.B.Limit", 5, "limit", SettingOverrideMode.MachineOrLogin);
            LoginManager("M1", "bob").SetValue("A.B.Limit", 7);
            Assert.Equal(7, LoginManager("M1", "bob").GetValue<int>("A.B.Limit"));
            LoginManager("M1", "bob").SetValue("A.B.Limit", 8);
            Assert.Equal(8, LoginManager("M1", "bob").GetValue<int>("A.B.Limit"));
            Assert.Equal(5, LoginManager("M1", null).GetValue<int>("A.B.Limit"));
            Assert.Single(LoginManager("M1", "bob").GetSetting<IntSetting>("A.B.Limit").OverrideSettings);
        }

        [Fact]
        public void RoleOverrideIsFoundForAnyOfTheUsersRoles()
        {
            AppSettingsManager.GetInstance(NewProvider().DataLayer).EnsureSettingExists<IntSetting>("A.B.Pages", 5, "pages", SettingOverrideMode.MachineOrLogin);
            // The override is stored for role "staff" with no machine or user. A login holding
            // guest and staff must find it even though staff is not its first role.
            LoginManager(null, null, "staff").SetValue("A.B.Pages", 7);
            Assert.Equal(7, LoginManager(null, null, "guest", "staff").GetValue<int>("A.B.Pages"));
        }

        [Fact]
        public void IntAndDoubleSettingsRefuseValuesOutsideTheirLimits()
        {
            var creator = AppSettingsManager.GetInstance(NewProvider().DataLayer);
            // limitInfo reads "min;max". 11 exceeds 10 and 2.0 exceeds 1.5, so both SetValue calls
            // throw. 7 lies within 1 to 10, so it is stored and read back through another data
            // layer.
            creator.EnsureSettingExists<IntSetting>("A.B.Count", 5, "count", limitInfo: "1;10");
            creator.EnsureSettingExists<DoubleSetting>("A.B.Factor", 1.0, "factor", limitInfo: "0.5;1.5");

            var manager = AppSettingsManager.GetInstance(NewProvider().DataLayer);
            Assert.Throws<UserFriendlyException>(() => manager.SetValue("A.B.Count", 11));
            Assert.Throws<UserFriendlyException>(() => manager.SetValue("A.B.Factor", 2.0));
            AppSettingsManager.GetInstance(NewProvider().DataLayer).SetValue("A.B.Count", 7);
            Assert.Equal(7, AppSettingsManager.GetInstance(NewProvider().DataLayer).GetValue<int>("A.B.Count"));
        }

        [Fact]
        public void CustomSettingsExportAndImport()
        {
            var os = NewProvider().CreateObjectSpace();
            var settings = os.CreateObject<CustomSettings>();
            settings.IsTOCActive = true;
            settings.WatermarkTitelblattAlignment = ContentAlignment.MiddleCenter;
            settings.ReportModuleVersions = "FENROMEX,1.0.0.0;";
            os.CommitChanges();
            var file = Path.Combine(dir, SharedUtil.CustomSettingsFileName);
            SharedUtil.ExportCustomSettings(os, file);
            var xml = File.ReadAllText(file);
            Assert.Contains("<IsTOCActive>true</IsTOCActive>", xml);
            File.WriteAllText(file, xml.Replace("<IsTOCActive>true", "<IsTOCActive>false").Replace("1.0.0.0", "2.0.0.0"));

            SharedUtil.ImportCustomSettings(NewProvider().CreateObjectSpace(), file);
            var read = NewProvider().CreateObjectSpace().GetCustomSettings();
            Assert.False(read.IsTOCActive);
            Assert.Equal("FENROMEX,2.0.0.0;", read.ReportModuleVersions);
        }

        [Fact]
        public void BOHelpersOnAProtocol()
        {
            // Nothing is committed; the helpers work on in-memory objects.
            var uow = NewProvider().CreateObjectSpace().GetUnitOfWork();
            var prot = new Protocol(uow) { Buerostandort = new Standort(uow) { Adresse = "Weg 1\nPostfach 9\n8000 Zürich\nSchweiz" } };
            Assert.False(prot.AnyZustandsprotokolle());
            prot.IsZustandsprotokolleFassaden = true;
            Assert.True(prot.AnyZustandsprotokolle());
            // The expected text keeps the first and third lines of the four-line address and
            // leaves out the post box and the country.
            Assert.Equal("Ersteller/Ausführendes Unternehmen: FENROMEX AG, Weg 1, 8000 Zürich", prot.ErstellerString());

            var pic = new Picture(uow) { Protocol = prot };
            // Detail pictures are created out of order, with Number equal to Index, so the result
            // can be traced. PrepareForReport must renumber Index to 1, 2, 3 while keeping their
            // order, which puts Numbers 10, 20, 30 at Index 1, 2, 3.
            foreach (var index in new[] { 30, 10, 20 }) new DetailPicture(uow) { Picture = pic, Index = index, Number = index };
            prot.PrepareForReport();
            Assert.Equal(new[] { 10, 20, 30 }, pic.DetailPictures.OrderBy(d => d.Index).Select(d => d.Number).ToArray());
            Assert.Equal(new[] { 1, 2, 3 }, pic.DetailPictures.OrderBy(d => d.Index).Select(d => d.Index).ToArray());
        }

        [Fact]
        public void EnumMapperNamesAndFlags()
        {
            // The second argument selects a different name map. The flags value 0x0002 | 0x0040
            // has two bits set, and the test expects one enum member for each.
            Assert.Equal("Feine Risse (≤ 0.2 mm)", EnumMapper.GetDisplayName(Rissklasse.Fein));
            Assert.Equal("Süd", EnumMapper.GetDisplayName(Ausrichtung.Süd));
            Assert.Equal("Starke Risse", EnumMapper.GetDisplayName(Rissklasse.Breit, EnumMapper.RissklasseMapShort));
            Assert.Equal(new[] { Untersuchungsgegenstand.Risse, Untersuchungsgegenstand.Feuchtigkeit },
                (0x0002 | 0x0040).FlagsToEnumValues<Untersuchungsgegenstand>());
        }
    }
}
