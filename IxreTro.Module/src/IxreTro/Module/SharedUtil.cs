/*
 * Holds process-wide paths and helpers shared by the module. InitSettings derives every folder and
 * file path from the ClientName app setting, so it must run before anything that reads those
 * paths, such as report archiving and SettingsHandler's default. Custom settings travel between an
 * XML file and the first stored CustomSettings object through CustomSettingsDTO, XmlSerializer and
 * the AutoMapper configuration from IxreTroModule.Setup. The other helpers reach the XPO
 * UnitOfWork behind an object space, zip the stored report layouts, load embedded images from the
 * Win module assembly and seed sample data.
 */
using DevExpress.Data.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using PririRa;
using PririRa.BO;
using PririRa.Shared;
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using FENNELIX.Utils;

namespace IxreTro.Module
{
    using AutoMapper;
    using IxreTro.Module.DTO;
    using ICSharpCode.SharpZipLib.Zip;

    public static class SharedUtil
    {
        public const String CustomSettingsFileName = "CustomSettings.xml";
        /// <summary>
        /// Appended to ClientName to form both the application name and the per-client folder name.
        /// </summary>
        private const String protocolV2Text = "protocolV2";
        public const String CameraName = "Microsoft LifeCam Rear";
        public const string WatermarkTitelblatt = "WatermarkTitelblatt.png";
        public const string WatermarkImpressum = "WatermarkImpressum.png";
        public const String LicenceEmpty = "####-####-####-####-####-####";

        /// <summary>
        /// Process-wide value shared by all callers; it starts as Unspecified.
        /// </summary>
        public static PririRa.Shared.Rissklasse PreviousRissklasse { get; set; } = PririRa.Shared.Rissklasse.Unspecified;

        public static String ClientName { get; set; }
        public static String ApplicationName { get; set; }
        public static String LocalAppDataClient { get; set; }
        public static String ImagesFolder { get; set; }
        public static String ReportRepxFolder { get; set; }
        public static String AssetsFolder { get; set; }
        public static String TempFolder { get; set; }
        public static String DatabaseFileName { get; set; }
        public static String DefaultExtPicFolder { get; set; }
        public static String LogFilePath { get; set; }
        public static String DataSourceName { get; set; }
        /// <summary>
        /// Cache for the assembly found by GetResourceStreamByName; it stays null until a lookup
        /// finds that assembly.
        /// </summary>
        static Assembly winModuleAssembly;

        /// <summary>
        /// With ClientName "Demo", ApplicationName becomes "DemoprotocolV2" and the base folder
        /// becomes %AppData%\DemoprotocolV2. The database file is
        /// "DemoDemoprotocolV2Database.sqlite" in that folder, and LogFilePath is that folder plus
        /// "DemoprotocolV2".
        /// </summary>
        public static void InitSettings()
        {
            // If the key is missing, this is null; string concatenation then treats it as empty,
            // so the names become plain "protocolV2".
            ClientName = ConfigurationManager.AppSettings["ClientName"];
            ApplicationName = ClientName + protocolV2Text;
            // Expanding %AppData% here stores an absolute path for the current user.
            LocalAppDataClient = Path.Combine(Environment.ExpandEnvironmentVariables("%AppData%"), ClientName + protocolV2Text);
            DefaultExtPicFolder = Path.Combine(LocalAppDataClient, "ExtPic");
            ImagesFolder = Path.Combine(LocalAppDataClient, "Images");
            ReportRepxFolder = Path.Combine(LocalAppDataClient, "ReportRepx");
            AssetsFolder = Path.Combine(LocalAppDataClient, "Assets");
            TempFolder = Path.Combine(LocalAppDataClient, "Temp");
            DatabaseFileName = ClientName + ApplicationName + "Database.sqlite";
            DataSourceName = Path.Combine(LocalAppDataClient, DatabaseFileName);
            LogFilePath = Path.Combine(LocalAppDataClient, ApplicationName);
        }

        public static Stream GetResourceStreamByName(string name)
        {
            if (winModuleAssembly == null)
            {
                // Only assemblies already loaded into the AppDomain are searched. If none matches,
                // the field stays null, the next line throws, and the search runs again on the
                // next call.
                winModuleAssembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "IxreTro.Module.Win");
            }
            // Returns null when no resource has exactly this name, including its namespace prefix,
            // as in the sample names used by DebugSeedDb.
            return winModuleAssembly.GetManifestResourceStream(name);
        }
        public static Image GetResourceImageByName(string name)
        {
            return Image.FromStream(GetResourceStreamByName(name));
        }

        public static String GetClientAssetFile(CustomSettings settings, String assetName)
        {
            // The result is AssetsFolder joined with assetName; a null name yields AssetsFolder
            // itself.
            return Path.Combine(SharedUtil.AssetsFolder, assetName ?? "");
        }

        #region custom settings import/export

        public static void ImportCustomSettings(IObjectSpace objectSpace, String settingsFile)
        {
            var customSettingsDTOSerializer = new XmlSerializer(typeof(CustomSettingsDTO));
            using (StreamReader customSettingsReader = new StreamReader(settingsFile))
            {
                // The file must hold a serialized CustomSettingsDTO; otherwise Deserialize throws
                // before anything is changed.
                object result = customSettingsDTOSerializer.Deserialize(customSettingsReader);
                var uowObjectSpace = objectSpace.GetUnitOfWork();
                // The first stored CustomSettings is updated in place through the same UnitOfWork
                // that is committed below.
                CustomSettings resultObject = uowObjectSpace.Query<CustomSettings>().FirstOrDefault();
                // This runtime-typed overload copies the DTO's values onto the existing object.
                Mapper.Map(result, resultObject, typeof(CustomSettingsDTO), typeof(CustomSettings));
                uowObjectSpace.CommitChanges();
            }
        }

        public static void ExportCustomSettings(IObjectSpace objectSpace, String settingsFile)
        {
            var customSettingsDTOSerializer = new XmlSerializer(typeof(CustomSettingsDTO));
            // StreamWriter replaces any existing file at this path.
            using (StreamWriter customSettingsDTOWriter = new StreamWriter(settingsFile))
            {
                CustomSettings resultObject = objectSpace.GetCustomSettings();
                var resultDTO = Mapper.Map<CustomSettingsDTO>(resultObject);
                customSettingsDTOSerializer.Serialize(customSettingsDTOWriter, resultDTO);
            }
        }

        #endregion custom settings import/export

        public static UnitOfWork GetUnitOfWork(this IObjectSpace objectSpace)
        {
            // Works only for XPO object spaces whose session is a UnitOfWork; any other object
            // space fails with an InvalidCastException.
            return (UnitOfWork)((XPObjectSpace)objectSpace).Session;
        }

        public static CustomSettings GetCustomSettings(this IObjectSpace objectSpace)
        {
            var uowObjectSpace = objectSpace.GetUnitOfWork();
            // Returns null when no CustomSettings object has been stored yet.
            var settings = uowObjectSpace.Query<CustomSettings>().FirstOrDefault();
            return settings;
        }

        /// <summary>
        /// Writes each stored report layout as a .repx file under TempFolder, then zips that folder
        /// into LocalAppDataClient.
        /// </summary>
        public static void CreateReportArchive(IObjectSpace objectSpace)
        {
            UnitOfWork uow = objectSpace.GetUnitOfWork();
            var allReports = uow.Query<ReportDataV2>();
            // With no reports, nothing is deleted or written.
            if (allReports.Count() == 0)
                return;
            // Leftovers from earlier runs are cleared so the archive holds only the current
            // reports.
            if (Directory.Exists(TempFolder))
                Directory.Delete(TempFolder, true);
            Directory.CreateDirectory(TempFolder);
            foreach (ReportDataV2 report in allReports)
            {
                // Reads the report row's raw Content bytes by its Oid, which is passed as a string
                // parameter.
                byte[] content = uow.ExecuteScalar("SELECT [Content] FROM ReportDataV2 WHERE Oid=@p0", new[] { "@p0" }, new object[] { report.Oid.ToString() }) as byte[];
                // DisplayName is split at its first dot: "Bau.Deckblatt.v" gives folder "Bau" and
                // file "Deckblatt.v.repx". With no dot, IndexOf returns -1, so the folder and the
                // file both use the whole name.
                var reportDirToken = report.DisplayName.Split('.')[0];
                var reportNameToken = report.DisplayName.Substring(report.DisplayName.IndexOf('.') + 1);
                var dirToken = Path.Combine(TempFolder, reportDirToken);
                Directory.CreateDirectory(dirToken);
                var file = Path.Combine(dirToken, reportNameToken + ".repx");
                File.WriteAllBytes(file, content);
            }
            var fastZip = new FastZip();
            // The name is "Reports_" followed by today's date as yyyyMMdd, so archives made on the
            // same day share one file name.
            var reportZipFile = Path.Combine(LocalAppDataClient, String.Format("Reports_{0:yyyyMMdd}.zip", DateTime.Now));
            // This recurses into the per-report subfolders; the zip lies outside TempFolder, so it
            // is not packed into itself.
            fastZip.CreateZip(reportZipFile, TempFolder, true, null);
        }

        public static String GetExecutableDirectory()
        {
            // CodeBase is a file URI, and AbsolutePath keeps escapes such as %20 for spaces;
            // UnescapeDataString turns these back before the directory is taken.
            var codeBase = new Uri(Assembly.GetEntryAssembly().GetName().CodeBase);
            var path = Uri.UnescapeDataString(codeBase.AbsolutePath);
            var exeDir = new FileInfo(path).Directory.FullName;
            return exeDir;
        }

        /// <summary>
        /// Fills an empty database with one site, commission and protocol, two pictures and four
        /// detail pictures; the images come from resources of the Win module assembly.
        /// </summary>
        public static void DebugSeedDb(IObjectSpace objectSpace)
        {
            var count = objectSpace.GetObjectsCount(typeof(Commission), null);
            // Any existing Commission means the database counts as seeded, and nothing is added.
            if (count > 0)
                return;

            UnitOfWork uow = objectSpace.GetUnitOfWork();
            Standort sl = new Standort(uow)
            {
                Ort = "Musterdorf",
                Adresse = "Musterweg 1\r\n1234 Musterdorf"
            };
            Commission auftrag = new Commission(uow)
            {
                Auftragsnummer = "Auf123",
                Bezeichnung = "Auftragsbez",
                Auftragserteilung = DateTime.Now.Date,
                Auftraggeber = "Auftraggeber",
                Kontaktperson = "Kontaktperson"
            };
            Protocol bericht = new Protocol(uow)
            {
                Commission = auftrag,
                Bezeichnung = "Berichtbez",
                Titel = "Berichttitel",
                BezeichnungAuftraggeber = "BezAuftraggeber",
                DatumAugenschein = DateTime.Now.Date,
                IsAnwesendAusfAmt = true,
                IsAnwesendVertreterEigentuemer = true,
                AndereAnwesende = "AndereAnw",
                IsOrientierungAuftraggeber = true,
                IsOrientierungSchriftlich = true,
                PrintEigentuemer = true,
                BezeichnungEigentuemer = "BezEigentuemer",
                Aufnahmedatum = DateTime.Now.Date,
                IsAufnahmezeitEnabled = true,
                AufnahmedatumVon = DateTime.Now.Date.AddHours(10),
                AufnahmedatumBis = DateTime.Now.Date.AddHours(14),
                Experte = "Experte",
                ExperteZeile2 = "ExperteZ2",
                ExperteZeile3 = "ExperteZ3",
                Buerostandort = sl,
                IsZustandsprotokolleAussenanlagen = true,
                IsZustandsprotokolleFassaden = true,
                AnderesObjekt = "AnderesObj",
                IsUntersuchungsgegenstandErschuetterungen = true,
                IsUntersuchungsgegenstaneFeuchtigkeit = true,
                AndererUntersuchungsgegenstand = "AndererUnt",
                PrintLegende = true,
                PrintFotodok = true,
            };
            // The commission, site and protocol are saved before the protocol's Objekt is touched.
            uow.CommitChanges();
            // Objekt is not assigned in this method; these lines read it and set its fields.
            bericht.Objekt.Kurzbezeichnung = "Objkurzbez";
            bericht.Objekt.Bezeichnung = "Objektbez";
            bericht.Objekt.Eigentuemer = "Max Muster\r\nBeispielstrasse 5\r\n5678 Beispielstadt";
            bericht.ExperteFoto = GetResourceImageByName("IxreTro.Module.Win.Resources.Sample.experte.jpg");
            bericht.ExperteUnterschrift = GetResourceImageByName("IxreTro.Module.Win.Resources.Sample.signature.png");
            Picture p1 = new Picture(uow)
            {
                Protocol = bericht,
                Number = 1,
                Objekt = "Aussenanlagen",
                Ausrichtung = Ausrichtung.Nord,
                Stockwerk = "1. OG",
                BezeichnungZusatz = "BezZusatz",
                Kilometrierung = "123",
                Strassenabschnitt = "Strassenabsch",
                Bemerkungen = "Bemerkungen",
                Image = GetResourceImageByName("IxreTro.Module.Win.Resources.Sample.picture1.jpg")
            };
            Picture p2 = new Picture(uow)
            {
                Protocol = bericht,
                Number = 2,
                Objekt = "Fassaden",
                Ausrichtung = Ausrichtung.Süd,
                Stockwerk = "2. OG",
                BezeichnungZusatz = "BezZusatz",
                Kilometrierung = "123",
                Strassenabschnitt = "Strassenabsch",
                Bemerkungen = "Bemerkungen",
                Image = GetResourceImageByName("IxreTro.Module.Win.Resources.Sample.picture2.jpg")
            };
            // This commit saves the pictures, together with the Objekt and expert image changes
            // above, before the detail pictures that reference them are created.
            uow.CommitChanges();
            DetailPicture d11 = new DetailPicture(uow)
            {
                Picture = p1,
                Number = 1,
                Index = 1,
                Rissklasse = Rissklasse.Breit,
                Bemerkungen = "Bemerkungen",
                Image = GetResourceImageByName("IxreTro.Module.Win.Resources.Sample.detail1_1.jpg"),
                FlagX = .1,
                FlagY = .1
            };
            DetailPicture d12 = new DetailPicture(uow)
            {
                Picture = p1,
                Number = 2,
                Index = 2,
                Rissklasse = Rissklasse.Fein,
                Bemerkungen = "Bemerkungen",
                Image = GetResourceImageByName("IxreTro.Module.Win.Resources.Sample.detail1_2.jpg"),
                FlagX = .9,
                FlagY = .1
            };
            DetailPicture d21 = new DetailPicture(uow)
            {
                Picture = p2,
                Number = 1,
                Index = 1,
                Rissklasse = Rissklasse.Klaffend,
                Bemerkungen = "Bemerkungen",
                Image = GetResourceImageByName("IxreTro.Module.Win.Resources.Sample.detail2_1.jpg"),
                FlagX = .1,
                FlagY = .9
            };
            DetailPicture d22 = new DetailPicture(uow)
            {
                Picture = p2,
                Number = 2,
                Index = 2,
                Rissklasse = Rissklasse.Mittel,
                Bemerkungen = "Bemerkungen",
                Image = GetResourceImageByName("IxreTro.Module.Win.Resources.Sample.detail2_2.jpg"),
                FlagX = .9,
                FlagY = .9
            };

            // Saves the four detail pictures.
            uow.CommitChanges();
        }
    }
}
