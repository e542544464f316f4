/*
 * Adds a "Send mail" action to detail and list views of objects implementing IMailContextDefaults
 * and opens the mail client with a MailContextInfo taken from them. A single current object
 * supplies its own info. In a list view with several selected objects, the recipients and
 * attachments of all of them are merged into one new info.
 */
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using System.ComponentModel;
using FENNELIX.Utils.Mail;

namespace FENNELIX.Base.Win.Misc {
    public class EMailViewController : ViewController {
        IContainer components;
        SimpleAction sendByMailAction;

        public EMailViewController() {
            InitializeComponent();
            RegisterActions(components);
            TargetObjectType = typeof(IMailContextDefaults);
        }
        protected override void OnActivated() {
            base.OnActivated();
            Active["ViewType"] = View is DetailView || View is ListView;
        }
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            sendByMailAction = new SimpleAction(this.components);
            sendByMailAction.Caption = "Send mail";
            sendByMailAction.ConfirmationMessage = null;
            sendByMailAction.Id = "SendEMail";
            sendByMailAction.ImageName = "Mail";
            sendByMailAction.Category = "View";
            sendByMailAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            sendByMailAction.Shortcut = null;
            sendByMailAction.Tag = null;
            sendByMailAction.TargetObjectsCriteria = null;
            sendByMailAction.TargetViewId = null;
            sendByMailAction.ToolTip = "Send mail";
            sendByMailAction.TypeOfView = null;
            sendByMailAction.Execute += new SimpleActionExecuteEventHandler(sendByMailAction_Execute);
        }
        #endregion
        private void sendByMailAction_Execute(object sender, SimpleActionExecuteEventArgs e) {
            MailContextInfo mci = null;
            if((View is DetailView) || ((View is ListView) && ((ListView)View).SelectedObjects.Count == 1)) {
                // An object that returns null still gets an empty info, so the mail client opens
                // without defaults.
                mci = (View.CurrentObject as IMailContextDefaults).GetMailContextInfo() ?? new MailContextInfo();
            }
            else if(View is ListView) {
                List<string> recipients = new List<string>();
                List<string> attachments = new List<string>();
                mci = new MailContextInfo();
                MailContextInfo selectedMci;
                // Arrays are concatenated in selection order, duplicates kept, null infos or
                // arrays skipped: recipients {a} and {a, b} give {a, a, b}. With no selection both
                // arrays end up empty.
                foreach(IMailContextDefaults selectedObject in View.SelectedObjects) {
                    selectedMci = selectedObject.GetMailContextInfo();
                    if(selectedMci != null) {
                        if(selectedMci.Recipients != null) {
                            recipients.AddRange(selectedMci.Recipients);
                        }
                        if(selectedMci.Attachments != null) {
                            attachments.AddRange(selectedMci.Attachments);
                        }
                    }
                }
                mci.Recipients = recipients.ToArray();
                // Only recipients and attachments are carried over; other fields of the selected
                // infos are dropped.
                mci.Attachments = attachments.ToArray();
            }
            mci.OpenMailInClientApp();
        }
    }
}
