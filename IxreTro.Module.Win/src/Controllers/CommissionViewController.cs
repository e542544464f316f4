/*
 * Adds three toolbar actions to views of Commission objects: two export Protocol reports as PDF
 * files, and one seeds the database. Both report actions find the Protocols list editor, either in
 * the detail view or in the list view's edit view. They take all protocols or only the selected
 * ones and pass them to EmitProtocols. EmitProtocols commits pending changes, loads the settings
 * object and the client's stored report layouts per section, has ReportUtil build each report and
 * writes it to a folder. Activation also saves the current Commission and publishes the frame's
 * ModificationsController through XafUtils.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using IxreTro.Module.Win.Reports;
using PririRa.BO;
using PririRa.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace IxreTro.Module.Win.Controllers {
	public partial class CommissionViewController : ViewController {
		public CommissionViewController() {
			InitializeComponent();
		}

		protected override void OnActivated() {
			base.OnActivated();
			// Stored through a static member, so each activation overwrites the value set by the
			// previous one.
			XafUtils.CommissionModificationsController = Frame.GetController<ModificationsController>();
			// The seed action is active only when this folder exists on the machine; any false
			// item in the Active list hides the action, and the key is kept as it stands.
			bool isDevEnv = Directory.Exists(@"D:\Dev_Cloud");
			actionSeedDb.Active.SetItemValue("BOZOSLIVEHERE", isDevEnv);
			var v = View.CurrentObject;
			// Each activation on a Commission saves it and commits its session's transaction.
			if (v is Commission c) {
				c.Save();
				c.Session.CommitTransaction();
			}
		}
		protected override void OnViewControlsCreated() {
			base.OnViewControlsCreated();
		}
		protected override void OnDeactivated() {
			base.OnDeactivated();
		}

		private void actionReportAllProtocols_Execute(object sender, SimpleActionExecuteEventArgs e) {
			IList<ListPropertyEditor> lpes = GetListPropertyEditors();
			// The editor is matched by an Id equal to the Protocols property name; without such an
			// editor the action does nothing.
			var lpeProt = lpes.FirstOrDefault(le => le.Id == nameof(Commission.Protocols));
			if (lpeProt != null) {
				var lv = lpeProt.ListView;
				// Every object in the collection must be a Protocol, or Cast throws
				// InvalidCastException.
				var protocols = ((System.Collections.IList)lv.CollectionSource.Collection).Cast<Protocol>().ToList();
				EmitProtocols(protocols);
			}
		}

		private void actionReportSelectedProtocols_Execute(object sender, SimpleActionExecuteEventArgs e) {
			IList<ListPropertyEditor> lpes = GetListPropertyEditors();
			var lpeProt = lpes.FirstOrDefault(le => le.Id == nameof(Commission.Protocols));
			if (lpeProt != null) {
				var lv = lpeProt.ListView;
				var selectedProtocols = lv.SelectedObjects.Cast<Protocol>().ToList();
				// An empty selection shows a message box instead of exporting anything.
				if (selectedProtocols.Count > 0)
					EmitProtocols(selectedProtocols);
				else
					XtraMessageBox.Show("Bitte wählen Sie einen oder mehrere Berichte.", "Berichte ausgeben");
			}
		}
		private IList<ListPropertyEditor> GetListPropertyEditors() {
			// For a list view the edit view can be null, which yields an empty list so the callers
			// do nothing; a view that is neither ListView nor DetailView throws.
			if (View is ListView) {
				var editView = ((ListView)View).EditView;
				return editView?.GetItems<ListPropertyEditor>() ?? new List<ListPropertyEditor>();
			} else if (View is DetailView) {
				var detailView = View as DetailView;
				return detailView.GetItems<ListPropertyEditor>() ;
			} else 	throw new Exception("View must be either ListView or DetailView");
		}
		/// <summary>
		/// Emit reports from a list of Protocols
		/// </summary>
		private void EmitProtocols(List<Protocol> selectedProtocols) {
			var outputDirectory = @"C:\Temp\IxreTro";
			// CreateDirectory does nothing if the folder already exists.
			Directory.CreateDirectory(outputDirectory);
			var uow = SharedUtil.GetUnitOfWork(this.ObjectSpace);
			// Pending changes are committed before the reports read the data.
			uow.CommitChanges();
			// First throws if no CustomSettings object exists.
			var settings = uow.Query<CustomSettings>().First();
			var repMap = from cr in uow.Query<DevExpress.Persistent.BaseImpl.ReportDataV2>()
						 where cr.DisplayName.StartsWith(SharedUtil.ClientName+ ".")
						 select cr;

			var dict = new Dictionary<ReportSection, Guid>();
			foreach (var reportSection in Enum.GetValues(typeof(ReportSection))) {
				// Layouts are matched by the display name "ClientName.Section", e.g. client X and
				// section Titelblatt gives "X.Titelblatt"; a section without a layout gets no
				// entry in the map.
				var rep = repMap.FirstOrDefault(cr => cr.DisplayName == $"{SharedUtil.ClientName}.{reportSection}");
				// debug sets this ClientName is not in use, Protocol report will not print those sections..
				// it is not a good idea to raise a notification nor throw an exception in this case
				if (rep != null)
					dict[(ReportSection)reportSection] = rep.Oid;
			}
			
			foreach (var item in selectedProtocols) {
				EmitProtocol(item, outputDirectory, settings, dict);
			}
		}
		private void EmitProtocol(Protocol prot, string outputDirectory, CustomSettings settings, Dictionary<ReportSection, Guid> dict) {
			// The protocol is prepared and committed before the report is built from it.
			prot.PrepareForReport();

			XafUtils.SaveAndCommitNested(prot);

			ReportUtil util = ReportUtil.Instance;
			XtraReport rep = util.GenerateProtocolReport(prot, settings, dict);
			// Protocols with the same Bezeichnung write to the same path.
			var filename = $"{prot.Bezeichnung}.pdf";
			rep.ExportToPdf(Path.Combine(outputDirectory, filename));
			// Only the exported file is kept; the report is disposed right after export.
			rep.Dispose();
		}
		private void actionSeedDb_Execute(object sender, SimpleActionExecuteEventArgs e) {
			SharedUtil.DebugSeedDb(this.ObjectSpace);
		}
	}
}
