/*
 * Adds two actions to Protocol list views, and each one needs exactly one selected object. One
 * opens MainForm on the selected protocol in a separate object space that is committed afterwards;
 * the other opens CameraForm and stores each photo as an AdditionalPicture. The targeting is set
 * on each action: the MainForm action applies only to nested list views, while the camera action
 * applies to any Protocol list view.
 */
namespace IxreTro.Module.Win.Controllers {
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.Actions;
    using DevExpress.ExpressApp.Win.Editors;
    using DevExpress.ExpressApp.Xpo;
    using DevExpress.Xpo;
    using IxreTro.Module.Win.WinForms;
    using PririRa.BO;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Xml.Serialization;

    public class ProtocolLookupListViewController : ViewController {
        private SimpleAction actionAufnahmenKamera;
        private SimpleAction actionZusatzfotos;
        private IContainer components = null;
        public ProtocolLookupListViewController() {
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
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void actionAufnahmenKamera_Execute(object sender, SimpleActionExecuteEventArgs e) {
            // CurrentObject here is the single selected row, as RequireSingleObject ensures.
            var prot = View.CurrentObject as Protocol;
            Debug.Assert(prot != null);
            prot.SaveAndCommitNested();
            var nObjectSpace = Application.CreateObjectSpace();
            prot = nObjectSpace.GetObjectByKey<Protocol>(prot.Oid);
            MainForm mainForm = new MainForm();
            mainForm.Protocol = prot;
            mainForm.ShowDialog();
            // Commits whatever MainForm changed in the separate object space, then releases that
            // space and the form.
            nObjectSpace.CommitChanges();
            nObjectSpace.Dispose();
            nObjectSpace = null;
            mainForm.Dispose();
            mainForm = null;
            OnScreenKeyboard.Stop();
            // Reloading shows in this list the changes committed through the other object space.
            ObjectSpace.ReloadObject(View.CurrentObject);
        }

        private void actionZusatzfotos_Execute(object sender, SimpleActionExecuteEventArgs e) {
            CameraForm cameraForm = new CameraForm();
            cameraForm.StorePicture = StorePicture;
            System.Windows.Forms.DialogResult dlgResult = cameraForm.ShowDialog();
        }
        /// <summary>
        /// Each picture gets the highest number already stored for the protocol plus one, starting
        /// at 1 when there are none. Number 12 gives the name "NADD0012". The picture is saved into
        /// the view's session without a commit, so it is written only when that session is
        /// committed.
        /// </summary>
        private void StorePicture(System.Drawing.Bitmap bmp, params object[] args) {
            Protocol currentProtocol = View.CurrentObject as Protocol;
            Debug.Assert(currentProtocol != null);
            Session session = (View.ObjectSpace as XPObjectSpace).Session;
            var picture = new AdditionalPicture(session) {
                Aufnahmedatum = DateTime.Now,
                Number = (new XPQuery<AdditionalPicture>(session).Where(p => p.Protocol == currentProtocol).Max(p => (int?)p.Number) ?? 0) + 1,
                Image = bmp,
                Protocol = currentProtocol
            };
            picture.Name = string.Format("NADD{0:D4}", picture.Number);
            picture.Save();
        }
        /// <summary>
        /// Both actions are limited to Protocol list views and need a single selected object; only
        /// the MainForm action is restricted to nested views.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.actionAufnahmenKamera = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.actionZusatzfotos = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.actionAufnahmenKamera.Caption = "Aufnahmen / Kamera";
            this.actionAufnahmenKamera.ConfirmationMessage = null;
            this.actionAufnahmenKamera.Id = "actionAufnahmenKamera";
            this.actionAufnahmenKamera.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.actionAufnahmenKamera.TargetObjectType = typeof(Protocol);
            this.actionAufnahmenKamera.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
            this.actionAufnahmenKamera.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.actionAufnahmenKamera.ToolTip = null;
            this.actionAufnahmenKamera.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.actionAufnahmenKamera.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionAufnahmenKamera_Execute);
            // 
            // actionZusatzfotos
            // 
            this.actionZusatzfotos.Caption = "Zusatzfotos";
            this.actionZusatzfotos.ConfirmationMessage = null;
            this.actionZusatzfotos.Id = "actionZusatzfotos";
            this.actionZusatzfotos.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.actionZusatzfotos.TargetObjectType = typeof(Protocol);
            this.actionZusatzfotos.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.actionZusatzfotos.ToolTip = null;
            this.actionZusatzfotos.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.actionZusatzfotos.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionZusatzfotos_Execute);

            this.Actions.Add(this.actionAufnahmenKamera);
            this.Actions.Add(this.actionZusatzfotos);
        }
    }

}
