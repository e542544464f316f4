using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using FENNELIX.Settings;
using IxreTro.Module.Settings;
using PririRa.BO;
using PririRa.Shared;
using DevExpress.ExpressApp;
using DevExpress.XtraReports.UI;
using DevExpress.ExpressApp.ReportsV2;
using System.Linq;
using DevExpress.Data.Filtering;
using System.Collections.Generic;
using DevExpress.Persistent.BaseImpl;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.XPath;

namespace IxreTro.Module.DatabaseUpdate
{
	// For more typical usage scenarios, be sure to check out https://documentation.devexpress.com/eXpressAppFramework/clsDevExpressExpressAppUpdatingModuleUpdatertopic.aspx.
	public class Updater : ModuleUpdater
	{
		public Updater(IObjectSpace objectSpace, Version currentDBVersion) :
			base(objectSpace, currentDBVersion)
		{ }

		public override void UpdateDatabaseAfterUpdateSchema()
		{
			base.UpdateDatabaseAfterUpdateSchema();

			IDataLayer dl = ((XPObjectSpace)this.ObjectSpace).Session.DataLayer;
			AppSettingsManager manager = AppSettingsManager.GetInstance(dl);
			SettingsHandler.InitializeSettings(dl);

			//// CUSTOM SETTINGS
			// import custom settings
			if (this.ObjectSpace.GetObjectsCount(typeof(CustomSettings), null) == 0)
            {
				var customSettings = this.ObjectSpace.CreateObject<CustomSettings>();

				// set defaults
				customSettings.IsImpressumActive = true;
				customSettings.IsInformationsseiteActive = true;
				customSettings.IsSchlussbemerkungActive = true;
				customSettings.IsTitelblattActive = true;
				customSettings.IsTOCActive = true;
				customSettings.IsZusatzbilderReportActive = true;
				customSettings.IsZustandsprotokollActive = true;
				customSettings.IsWatermarkImpressumActive = true;
				customSettings.IsWatermarkTitelblattActive = true;
				customSettings.WatermarkTitelblattAlignment = System.Drawing.ContentAlignment.MiddleCenter;

				this.ObjectSpace.CommitChanges();
				ImportCustomSettings();
			}

			//// REPORTS
			// check each report dlls with with reports
			bool isAnyReportDueForUpdate = IsAnyReportDueForUpdate();
			if (isAnyReportDueForUpdate)
			{
				// create backup
				SharedUtil.CreateReportArchive(this.ObjectSpace);

				// store report repx files on disk
				DumpReportFilesFromAssemblies();

				// import report repx files
				ImportReportRepx();

				// store new report versions in CustomSettings
				StoreReportModuleVersions();
			}

			this.ObjectSpace.CommitChanges();


			//// DEFAULT DATA (must be run after all DB updates to ensure table schemas are complete and correct)
			SeedDb();

			
			//// DEBUG ONLY
			DebugSeedDb();
		}

        /// <summary>
        /// Determine if any report modules have been updated since the last successful updater run.
        /// </summary>
		private bool IsAnyReportDueForUpdate()
        {
			var customSettings = SharedUtil.GetCustomSettings(this.ObjectSpace);
			bool result = false;

			// no module data has ever been recorded
			if (string.IsNullOrEmpty(customSettings.ReportModuleVersions))
			{
				result = true;
				return result;
			}

			var recordedModules = RetrieveReportModuleVersions();
			var moduleFiles = EnumerateReportDlls();
			
			foreach (var file in moduleFiles)
            {
				string moduleName = Path.GetFileNameWithoutExtension(file).Replace(".", string.Empty);
				Version v = Version.Parse(System.Diagnostics.FileVersionInfo.GetVersionInfo(file).FileVersion);
				var recordedModule = recordedModules.FirstOrDefault((m) => m.Name == moduleName);

                // this module has been found
				if (recordedModule != null)
                {
					// it has been updated, a version has been recorded but is lower than the version of the file on disk
					if (v > recordedModule.Version)
					{
						result = true;
						break;
					}
				}

				// it is a new module and has never been recorded
				else
				{
					result = true;
					break;
				}
			}

			return result;
        }

        /// <summary>
        /// Retrieve the latest report module versions from CustomSettings.
        /// </summary>
		private IEnumerable<ReportModuleVersion> RetrieveReportModuleVersions()
		{
			var customSettings = SharedUtil.GetCustomSettings(this.ObjectSpace);

			var typesWithVersions = customSettings.ReportModuleVersions.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			List<ReportModuleVersion> recordedModules = new List<ReportModuleVersion>();

			foreach (string typeWithVersion in typesWithVersions)
			{
				string[] typeAndVersion = typeWithVersion.Split(',');
				var m = new ReportModuleVersion()
				{
					Name = typeAndVersion[0],
					Version = Version.Parse(typeAndVersion[1])
				};
				recordedModules.Add(m);
			}

			return recordedModules;
		}

        /// <summary>
        /// Store the latest report module versions in CustomSettings
        /// </summary>
		private void StoreReportModuleVersions()
        {
			var files = EnumerateReportDlls();
			string packed = string.Empty;

			foreach (string file in files)
			{
				var v = System.Diagnostics.FileVersionInfo.GetVersionInfo(file);
				string moduleName = Path.GetFileNameWithoutExtension(file).Replace(".", string.Empty);
				packed += moduleName + "," + v.FileVersion + ";";
			}

			var customSettings = SharedUtil.GetCustomSettings(this.ObjectSpace);
			customSettings.ReportModuleVersions = packed;
        }

        /// <summary>
        /// Import pre-defined CustomSettings from external XML file
        /// </summary>
		private void ImportCustomSettings()
        {
			string xml = Path.Combine(SharedUtil.GetExecutableDirectory(), SharedUtil.CustomSettingsFileName);

			if (File.Exists(xml))
            {
				SharedUtil.ImportCustomSettings(this.ObjectSpace, xml);
			}
		}

		/// <summary>
		/// Extract report .repx definitions from each report dll (for the target client only) and stores them in the filesystem.
		/// </summary>
		private void DumpReportFilesFromAssemblies()
        {
			var files = EnumerateReportDlls();

			// for VNext, only the client-specific dlls are loaded
			string clientSpecificFile = files.FirstOrDefault((r) => Path.GetFileName(r).Split('.')[2] == SharedUtil.ClientName);
			if (clientSpecificFile != null)
			{
				var reportAssembly = Assembly.LoadFile(clientSpecificFile);

				string reportSubfolder = Path.GetFileName(clientSpecificFile).Split('.')[2];
				var reportTypes = EnumerateReportTypes(reportAssembly);
                foreach (Type type in reportTypes)
                {
                    XtraReport instance = (XtraReport)Activator.CreateInstance(type);

                    // ensure sub-directory is present for current module
                    string subfolder = Path.Combine(SharedUtil.ReportRepxFolder, reportSubfolder);
                    Directory.CreateDirectory(subfolder);

                    string repxFile = Path.Combine(subfolder, type.Name + ".repx");
                    instance.SaveLayoutToXml(repxFile);
                    instance.Dispose();
                }

				// copy client assets
				DumpClientAssets(reportAssembly);
			}
            else
            {
				throw new DllNotFoundException("Report DLL not found for client '" + SharedUtil.ClientName + "'");
            }
		}

		/// <summary>
		/// Extract client-specific assets from dll and store in files system
		/// </summary>
		private static void DumpClientAssets(Assembly assembly)
		{
			var names = assembly.GetManifestResourceNames().Where((r) => r.Contains(".Assets."));
			// copy each file
			foreach (string name in names)
			{
				var stream = assembly.GetManifestResourceStream(name);
				
				string filename = string.Join(".", name.Split('.').Skip(4));
				string filepath = Path.Combine(SharedUtil.AssetsFolder, filename);
				using (var fileStream = new FileStream(filepath, FileMode.Create, FileAccess.Write))
				{
					stream.CopyTo(fileStream);
				}
				stream.Dispose();
			}
		}

        /// <summary>
        /// Returns all XtraReport types found in the given assembly.
        /// </summary>
        /// <returns></returns>
        private static IEnumerable<Type> EnumerateReportTypes(Assembly assembly)
        {
            var reportTypes = assembly.ExportedTypes
                .Where((t) => t.BaseType == typeof(XtraReport));
            return reportTypes;
        }

        /// <summary>
        /// Loops through report dlls in subdirectory of application and returns list names.
        /// </summary>
		private IEnumerable<string> EnumerateReportDlls()
		{
			var exeDir = SharedUtil.GetExecutableDirectory();
			var reportsFolder = Path.Combine(exeDir, "Reports");
			var reportFilenames = Directory.EnumerateFiles(reportsFolder, "IxreTro.Reports.*.dll");
			return reportFilenames;
		}

        /// <summary>
        /// Imports all repx files found in the /Reports/Repx folder.
        /// </summary>
		private void ImportReportRepx()
        {
			// subdirectiory names at this level are the name of the containing module
			var reportModules = Directory.EnumerateDirectories(SharedUtil.ReportRepxFolder).Select((d) => Path.GetFileName(d)).ToArray();
			var uow = SharedUtil.GetUnitOfWork(this.ObjectSpace);

			foreach (var reportModule in reportModules)
            {
				string subfolder = Path.Combine(SharedUtil.ReportRepxFolder, reportModule);
				var reports = Directory.EnumerateFiles(subfolder, "*.repx");

				foreach (string report in reports)
				{
					// importedReportName will become "<module>.<report>"
					string importedReportName = reportModule + '.' + Path.GetFileNameWithoutExtension(report);

					// create new report object to hold current layout (repx on file system)
					var rep = new XtraReport();
					rep.LoadLayoutFromXml(report);
					rep.DisplayName = importedReportName;
					
					// store report layout from current repx file on filesystem
					var reportData = uow.Query<ReportDataV2>().FirstOrDefault(r => r.DisplayName == importedReportName);
					if (reportData == null)
						reportData = new ReportDataV2(uow);
					DevExpress.ExpressApp.ReportsV2.ReportDataProvider.ReportsStorage.SaveReport(reportData, rep);
					rep.Dispose();
				}
			}
        }

        public override void UpdateDatabaseBeforeUpdateSchema()
		{
			base.UpdateDatabaseBeforeUpdateSchema();
		}

		// must be run after UpdateDatabaseAfterUpdateSchema so DB schema is complete
		private void SeedDb()
		{
			if (this.ObjectSpace.GetObjectsCount(typeof(Standort), null) != 0)
				return;

			var uow = SharedUtil.GetUnitOfWork(this.ObjectSpace);

			switch (SharedUtil.ClientName)
			{
				case "FENROMEX":
					new Standort(uow)
					{
						Ort = "Meilen",
						Adresse = String.Join("\r\n", new string[] { "Beispielstrasse 1", "CH-1000 Beispielstadt", "+41 00 000 00 01" })
					};
					new Standort(uow)
					{
						Ort = "Thusis",
						Adresse = String.Join("\r\n", new string[] { "Beispielstrasse 2", "CH-1000 Beispielstadt", "+41 00 000 00 02" })
					};
					new Standort(uow)
					{
						Ort = "Flims",
						Adresse = String.Join("\r\n", new string[] { "Beispielstrasse 3", "CH-1000 Beispielstadt", "+41 00 000 00 03" })
					};
					new Standort(uow)
					{
						Ort = "Chur",
						Adresse = String.Join("\r\n", new string[] { "Beispielstrasse 4", "CH-1000 Beispielstadt", "+41 00 000 00 04" })
					};
					new Standort(uow)
					{
						Ort = "Küblis",
						Adresse = String.Join("\r\n", new string[] { "Beispielstrasse 5", "CH-1000 Beispielstadt", "+41 00 000 00 05" })
					};
					new Standort(uow)
					{
						Ort = "Zofingen",
						Adresse = String.Join("\r\n", new string[] { "Beispielstrasse 6", "Postfach 100", "CH-1000 Beispielstadt", "+41 00 000 00 06" })
					};
					break;

				case "BA":
					break;

				case "HG":
					new Standort(uow)
					{
						Ort = "Triesen",
						Adresse = "Musterweg 1\r\nFL-9000 Musterdorf\r\nbuero@firma.example"
					};
					break;
			}

			uow.CommitChanges();
		}

		private void DebugSeedDb()
        {
			SharedUtil.DebugSeedDb(this.ObjectSpace);
		}


        private class ReportModuleVersion
        {
            public string Name { get; set; }
            public Version Version { get; set; }
        }

	}
}
