/*
 * Adds export and import buttons to the CustomSettings detail view. Export maps the first stored
 * CustomSettings record to a CustomSettingsDTO with AutoMapper and writes it with XmlSerializer to
 * a file the user picks. Import hands the chosen file to SharedUtil.ImportCustomSettings together
 * with the view's object space. Both actions are created in InitializeComponent and owned by the
 * components container, which Dispose releases.
 */
namespace IxreTro.Module.Win.Controllers {
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.Actions;
    using DevExpress.Xpo;
    using IxreTro.Module.DTO;
    using PririRa.BO;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using AutoMapper;

    public class CustomSettingsController : ViewController {
        private SimpleAction actionExport;
        private SimpleAction actionImportSettings;
        private IContainer components = null;
        public CustomSettingsController() {
            InitializeComponent();
        }
        protected override void OnActivated() {
            base.OnActivated();
        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated() {
            base.OnDeactivated();
        }

        private void actionExport_Execute(object sender, SimpleActionExecuteEventArgs e) {
            SaveFileDialog saveFileDialog = new SaveFileDialog {
                Filter = ".json files (*.json)|*.json|All files (*.*)|*.*",
                InitialDirectory = SharedUtil.LocalAppDataClient,
                RestoreDirectory = true,
                FileName = SharedUtil.CustomSettingsFileName
            };
            DialogResult dlgres = saveFileDialog.ShowDialog();
            if (dlgres == DialogResult.OK) {
                // The query runs through the unit of work that SharedUtil derives from the view's
                // object space. First() throws InvalidOperationException when no CustomSettings
                // record exists, so export needs at least one record.
                CustomSettings settings = SharedUtil.GetUnitOfWork(ObjectSpace).Query<CustomSettings>().First();
                // The serializer is built for the DTO type only, so it is the DTO's members, not
                // the persistent object's, that end up in the file.
                var dto = Mapper.Map<CustomSettingsDTO>(settings);
                XmlSerializer xS = new XmlSerializer(typeof(CustomSettingsDTO));
                // Passing false for append overwrites an existing file instead of adding to it.
                using (var sWriter = new StreamWriter(saveFileDialog.FileName, false)) {
                    xS.Serialize(sWriter, dto);
                }
            }
        }
        private void actionImportSettings_Execute(object sender, SimpleActionExecuteEventArgs e) {
            OpenFileDialog openFileDialog = new OpenFileDialog {
                Filter = ".json files (*.json)|*.json|All files (*.*)|*.*",
                InitialDirectory =SharedUtil.LocalAppDataClient ,
                RestoreDirectory = true,
                FileName = SharedUtil.CustomSettingsFileName,
                CheckFileExists = true
            };
            DialogResult dlgres = openFileDialog.ShowDialog();
            if (dlgres == DialogResult.OK) {
                // Nothing is imported when the dialog is cancelled.
                SharedUtil.ImportCustomSettings( View.ObjectSpace, openFileDialog.FileName);
            }
        }
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The target settings restrict the controller to detail views of CustomSettings whose id
        /// is CustomSettings_DetailView.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.actionExport = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.actionImportSettings = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // actionExport
            // 
            this.actionExport.Caption = "Export settings";
            this.actionExport.ConfirmationMessage = null;
            this.actionExport.Id = "ExportSettings";
            this.actionExport.ToolTip = null;
            this.actionExport.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionExport_Execute);
            // 
            // actionImportSettings
            // 
            this.actionImportSettings.Caption = "Import settings";
            this.actionImportSettings.ConfirmationMessage = null;
            this.actionImportSettings.Id = "ImportSettings";
            this.actionImportSettings.ToolTip = null;
            this.actionImportSettings.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionImportSettings_Execute);
            // 
            // CustomSettingsController
            // 
            this.Actions.Add(this.actionExport);
            this.Actions.Add(this.actionImportSettings);
            this.TargetObjectType = typeof(CustomSettings);
            this.TargetViewId = "CustomSettings_DetailView";
            this.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);

        }
    }
}
