/*
 * Adds three actions to Protocol detail views. One imports image files from disk, one captures a
 * photo through CameraForm, and one opens MainForm for the protocol. Activation saves and commits
 * the current protocol, and the drop-down calendars of the two recording-date editors are removed
 * once the controls exist. Imported and captured pictures each become an AdditionalPicture
 * carrying the next number within the protocol, created in the XPO Session behind the view's
 * object space. The MainForm path works in a separate object space that is committed after the
 * dialog closes, and then the view's object is reloaded.
 */
namespace IxreTro.Module.Win.Controllers {
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.Actions;
    using DevExpress.ExpressApp.Editors;
    using DevExpress.ExpressApp.Model;
    using DevExpress.ExpressApp.Win.Editors;
    using DevExpress.ExpressApp.Xpo;
    using DevExpress.Xpo;
    using IxreTro.Module.Win.WinForms;
    using PririRa.BO;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;

    public class ProtocolController : ViewController {
        private SimpleAction actionImportZusatzfotos;
        private SimpleAction actionCreateZusatzfoto;
        private SimpleAction actionAufnahmenKamera;
        private IContainer components = null;
        public ProtocolController() {
            InitializeComponent();
        }
        protected override void OnActivated() {
            base.OnActivated();
            // The direct cast throws InvalidCastException if the current object is not a Protocol;
            // a null View or a null current object skips the save.
            var prot = (Protocol)View?.CurrentObject;
            if (prot != null) {
                prot.SaveAndCommitNested();
            }
        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            // Both date editors must be in the view. If either is missing, FirstOrDefault yields
            // null and the dereferences below throw NullReferenceException.
            var list = View.GetItems<DatePropertyEditor>();
            var fromProt = list.FirstOrDefault(pe => pe.Id == nameof(Protocol.AufnahmedatumVon));
            var toProt = list.FirstOrDefault(pe => pe.Id == nameof(Protocol.AufnahmedatumBis));
            fromProt.Control.Properties.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.Never;
            fromProt.Control.Properties.Buttons[0].Visible = false;
            toProt.Control.Properties.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.Never;
            toProt.Control.Properties.Buttons[0].Visible = false;
        }

        protected override void OnDeactivated() {
            base.OnDeactivated();
        }


        private void actionImportZusatzfotos_Execute(object sender, SimpleActionExecuteEventArgs e) {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog {
                Filter = "Image files (*.jpg;*.jpeg;*.png;*.gif;*.bmp;*.tif;*.tiff)|*.jpg;*.jpeg;*.png;*.gif;*.bmp;*.tif;*.tiff|All files (*.*)|*.*",
                Multiselect = true,
                RestoreDirectory = true
            };
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                ImportAdditionalPictures(openFileDialog.FileNames);
            }
        }
        /// <summary>
        /// Each file is imported in its own transaction. An exception on one file stops the loop,
        /// and the files already imported stay committed.
        /// </summary>
        private void ImportAdditionalPictures(string[] fileNames) {
            foreach (var f in fileNames) {
                ImportAdditionalPicture(f);
            }
        }
        private void ImportAdditionalPicture(string file) {
            Protocol currentProtocol = View.CurrentObject as Protocol;
            Debug.Assert(currentProtocol != null);
            // The object space must be an XPObjectSpace; otherwise the as-cast yields null and
            // reading Session throws.
            Session session = (View.ObjectSpace as XPObjectSpace).Session;
            session.BeginTransaction();
            AdditionalPicture picture;
            try {
                // Number is the highest existing number for this protocol plus one. Pictures
                // numbered 1, 2 and 5 give 6; with none, Max returns null, which becomes 0 and
                // then 1. The protocol is loaded by key in the same session so that the picture
                // and its protocol share that session.
                picture = new AdditionalPicture(session) {
                    Aufnahmedatum = System.IO.File.GetCreationTime(file),
                    Number = (new XPQuery<AdditionalPicture>(session).Where(p => p.Protocol.Oid == currentProtocol.Oid).Max(p => (int?)p.Number) ?? 0) + 1,
                    Image = ImageIO.ImageFromFileNonLocking(file),
                    Protocol = session.GetObjectByKey<Protocol>(currentProtocol.Oid),
                    Name = Path.GetFileNameWithoutExtension(file)
                };
                picture.Save();
                session.CommitTransaction();
            } catch {
                session.RollbackTransaction();
                throw;
            }
            // The bitmap is disposed only after the commit has succeeded.
            picture.Image.Dispose();
        }
        /// <summary>
        /// CameraForm calls this for each captured bitmap; args are ignored. The picture is saved
        /// into the view's session without a transaction or commit, so it stays pending until that
        /// session is committed. The name is the number padded to four digits: number 7 gives
        /// "NADD0007".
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

        private void actionAufnahmenKamera_Execute(object sender, SimpleActionExecuteEventArgs e) {
            var prot = View.CurrentObject as Protocol;
            Debug.Assert(prot != null);
            // The protocol is committed first so that the new object space loads its current
            // state.
            prot.SaveAndCommitNested();
            var nObjectSpace = Application.CreateObjectSpace();
            // The protocol is reloaded in the new object space, so changes made in MainForm stay
            // apart from the view's object space until CommitChanges.
            prot = nObjectSpace.GetObjectByKey<Protocol>(prot.Oid);
            MainForm mainForm = new MainForm();
            mainForm.Protocol = prot;
            mainForm.ShowDialog();
            nObjectSpace.CommitChanges();
            nObjectSpace.Dispose();
            nObjectSpace = null;
            mainForm.Dispose();
            mainForm = null;
            // The on-screen keyboard is stopped once the dialog has closed.
            OnScreenKeyboard.Stop();
            // Reloading makes the view show what was committed through the other object space.
            ObjectSpace.ReloadObject(View.CurrentObject);
        }

        private void actionCreateZusatzfoto_Execute(object sender, SimpleActionExecuteEventArgs e) {
            CameraForm cameraForm = new CameraForm();
            // Each photo the camera form delivers goes through StorePicture above.
            cameraForm.StorePicture = StorePicture;
            System.Windows.Forms.DialogResult dlgResult = cameraForm.ShowDialog();
        }
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The target settings limit the controller to detail views of Protocol objects.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.actionImportZusatzfotos = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.actionCreateZusatzfoto = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.actionAufnahmenKamera = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // actionImportZusatzfotos
            // 
            this.actionImportZusatzfotos.Caption = "Zusatzfotos importieren";
            this.actionImportZusatzfotos.ConfirmationMessage = null;
            this.actionImportZusatzfotos.Id = "ImportZusatzfotos";
            this.actionImportZusatzfotos.ImageName = "BO_Order";
            this.actionImportZusatzfotos.ToolTip = null;
            this.actionImportZusatzfotos.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionImportZusatzfotos_Execute);
            // 
            // actionCreateZusatzfoto
            // 
            this.actionCreateZusatzfoto.Caption = "Zusatzfoto aufnehmen";
            this.actionCreateZusatzfoto.ConfirmationMessage = null;
            this.actionCreateZusatzfoto.Id = "actionCreateZusatzfoto";
            this.actionCreateZusatzfoto.ImageName = "BO_Order";
            this.actionCreateZusatzfoto.ToolTip = null;
            this.actionCreateZusatzfoto.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionCreateZusatzfoto_Execute);
            // 
            // actionAufnahmenKamera
            // 
            this.actionAufnahmenKamera.Caption = "Aufnahmen/Kamera";
            this.actionAufnahmenKamera.ConfirmationMessage = null;
            this.actionAufnahmenKamera.Id = "AufnahmenKamera";
            this.actionAufnahmenKamera.ToolTip = null;
            this.actionAufnahmenKamera.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionAufnahmenKamera_Execute);
            // 
            // ProtocolController
            // 
            this.Actions.Add(this.actionImportZusatzfotos);
            this.Actions.Add(this.actionCreateZusatzfoto);
            this.Actions.Add(this.actionAufnahmenKamera);
            this.TargetObjectType = typeof(Protocol);
            this.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
        }
    }

}
