namespace IxreTro.Module.Win.Controllers {
	partial class CommissionViewController {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.actionReportAllProtocols = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
			this.actionReportSelectedProtocols = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
			this.actionSeedDb = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
			// 
			// actionReportAllProtocols
			// 
			this.actionReportAllProtocols.Caption = "Alle Berichte ausgeben";
			this.actionReportAllProtocols.ConfirmationMessage = null;
			this.actionReportAllProtocols.Id = "ReportAllProtocols";
			this.actionReportAllProtocols.ImageName = "BO_Report";
			this.actionReportAllProtocols.ToolTip = null;
			this.actionReportAllProtocols.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionReportAllProtocols_Execute);
			// 
			// actionReportSelectedProtocols
			// 
			this.actionReportSelectedProtocols.Caption = "Gewählte Berichte ausgeben";
			this.actionReportSelectedProtocols.ConfirmationMessage = null;
			this.actionReportSelectedProtocols.Id = "ReportSelectedProtocols";
			this.actionReportSelectedProtocols.ImageName = "BO_Report";
			this.actionReportSelectedProtocols.ToolTip = null;
			this.actionReportSelectedProtocols.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionReportSelectedProtocols_Execute);
			// 
			// actionSeedDb
			// 
			this.actionSeedDb.Caption = "Seed DB (dev_eyes_only)";
			this.actionSeedDb.ConfirmationMessage = null;
			this.actionSeedDb.Id = "SeedDb";
			this.actionSeedDb.ImageName = "";
			this.actionSeedDb.ToolTip = null;
			this.actionSeedDb.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionSeedDb_Execute);
			// 
			// CommissionViewController
			// 
			this.Actions.Add(this.actionReportAllProtocols);
			this.Actions.Add(this.actionReportSelectedProtocols);
			this.Actions.Add(this.actionSeedDb);
			this.TargetObjectType = typeof(PririRa.BO.Commission);
			this.TypeOfView = typeof(DevExpress.ExpressApp.View);
		}

		#endregion

		private DevExpress.ExpressApp.Actions.SimpleAction actionReportAllProtocols;
		private DevExpress.ExpressApp.Actions.SimpleAction actionReportSelectedProtocols;
		private DevExpress.ExpressApp.Actions.SimpleAction actionSeedDb;
	}
}
