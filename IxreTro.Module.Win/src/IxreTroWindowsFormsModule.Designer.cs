namespace IxreTro.Module.Win {
    partial class IxreTroWindowsFormsModule {
        // Required designer variable.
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
            ((DevExpress.ExpressApp.TypeCollection)(this.RequiredModuleTypes)).Add(typeof(IxreTro.Module.IxreTroModule));
            ((DevExpress.ExpressApp.TypeCollection)(this.RequiredModuleTypes)).Add(typeof(DevExpress.ExpressApp.Win.SystemModule.SystemWindowsFormsModule));
            ((DevExpress.ExpressApp.TypeCollection)(this.RequiredModuleTypes)).Add(typeof(DevExpress.ExpressApp.ReportsV2.Win.ReportsWindowsFormsModuleV2));
            ((DevExpress.ExpressApp.TypeCollection)(this.RequiredModuleTypes)).Add(typeof(DevExpress.ExpressApp.TreeListEditors.Win.TreeListEditorsWindowsFormsModule));
            ((DevExpress.ExpressApp.TypeCollection)(this.RequiredModuleTypes)).Add(typeof(DevExpress.ExpressApp.Validation.Win.ValidationWindowsFormsModule));
        }
        #endregion
    }
}
