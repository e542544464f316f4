/*
 * Works in the nested TextbausteinLinks list of a Commission. On activation it takes the
 * commission from the list's master object. A popup shows all Textbaustein objects, and on accept
 * each selected one gets a TextbausteinLink appended at the end of the commission's list. All new
 * links are committed together through one unit of work.
 */
namespace IxreTro.Module.Win.Controllers {
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.Actions;
    using FENNELIX.Utils.OrderedList;
    using PririRa.BO;
    using System;
    using System.ComponentModel;
    using System.Linq;

    public class TextbausteinLinkListController : ViewController {
        private Commission commission;
        private PopupWindowShowAction actionOpenTextbausteinSelection;
        private IContainer components = null;
        public TextbausteinLinkListController() {
            InitializeComponent();

        }
        protected override void OnActivated() {
            base.OnActivated();
            // The list must be backed by a PropertyCollectionSource; otherwise coll is null and
            // reading MasterObject throws.
            var coll = (View as ListView).CollectionSource as PropertyCollectionSource;
            commission = (Commission)coll.MasterObject;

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
        private void actionOpenTextbausteinSelection_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e) {
            // The popup uses its own object space, so objects selected there are loaded again by
            // key before they are linked.
            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(Textbaustein));
            string id = Application.FindListViewId(typeof(Textbaustein));
            CollectionSourceBase cs = Application.CreateCollectionSource(objectSpace, typeof(Textbaustein), id);
            e.View = Application.CreateListView(id, cs, true);
            // Forcing AllowNew off stops new Textbaustein objects from being created inside the
            // selection popup.
            e.View.AllowNew["FORCE"] = false;
        }

        private void actionOpenTextbausteinSelection_Execute(object sender, PopupWindowShowActionExecuteEventArgs e) {
            var lst = e.PopupWindowViewSelectedObjects.Cast<Textbaustein>().ToList();
            if (lst.Count > 0) {
                var uow = SharedUtil.GetUnitOfWork(ObjectSpace);
                // The commission is reloaded in the unit of work so that it and the new links
                // share one session.
                commission = uow.GetObjectByKey<Commission>(commission.Oid);
                foreach (Textbaustein item in lst) {
                    var nitem = uow.GetObjectByKey<Textbaustein>(item.Oid);
                    // Each link's index comes from OrderedListHelper as the last position within
                    // the commission's TextbausteinLinks.
                    CreateTextbausteinLink(nitem, OrderedListHelper.GetIndexForLastPosition(null, nameof(TextbausteinLink.Index), commission.TextbausteinLinks));
                }
                // A single commit stores every link created in the loop; an empty selection
                // commits nothing.
                uow.CommitChanges();
            }
        }

        private void CreateTextbausteinLink(Textbaustein tb, int index) {

            // The Textbaustein's session must be a UnitOfWork, or this cast throws. The link is
            // not kept in a variable; it becomes part of that session and is saved by the caller's
            // commit.
            var uow = (DevExpress.Xpo.UnitOfWork)tb.Session;
            TextbausteinLink link = new TextbausteinLink(uow) {
                Commission = commission,
                Index = index,
                Textbaustein = tb,
            };

        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.actionOpenTextbausteinSelection = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            // 
            // actionOpenTextbausteinSelection
            // 
            this.actionOpenTextbausteinSelection.AcceptButtonCaption = null;
            this.actionOpenTextbausteinSelection.CancelButtonCaption = null;
            this.actionOpenTextbausteinSelection.Caption = "Textbausteine";
            this.actionOpenTextbausteinSelection.Category = "ObjectsCreation";
            this.actionOpenTextbausteinSelection.ConfirmationMessage = null;
            this.actionOpenTextbausteinSelection.Id = "OpenTextbausteinSelection";
            this.actionOpenTextbausteinSelection.ToolTip = null;
            this.actionOpenTextbausteinSelection.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.actionOpenTextbausteinSelection_CustomizePopupWindowParams);
            this.actionOpenTextbausteinSelection.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.actionOpenTextbausteinSelection_Execute);
            // 
            // TextbausteinLinkListController
            // 
            this.Actions.Add(this.actionOpenTextbausteinSelection);
            this.TargetObjectType = typeof(TextbausteinLink);
            this.TargetViewId = "Commission_TextbausteinLinks_ListView";
            this.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
            this.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.TypeOfView = typeof(DevExpress.ExpressApp.ListView);

        }
    }
}
