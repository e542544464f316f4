/*
 * Adds a separate full text search action to nested list views whose model enables
 * NestedTextSearch. The action copies the look of the FilterController's own full text action and
 * mirrors its active state through that action's Active.Changed event. On execute it forwards the
 * entered text to that action, after NestedTextSearchMode from the model has been applied to the
 * FilterController.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Model;

namespace FENNELIX.Base.Utils {
    public class NestedListViewFullTextSearchController : ViewController {
        ParametrizedAction fullTextFilterAction;
        public NestedListViewFullTextSearchController() {
            TargetViewNesting = Nesting.Nested;
            TargetViewType = ViewType.ListView;
            fullTextFilterAction = new ParametrizedAction(this, "NestedListViewFullTextSearchAction", "Filters", typeof(string));
        }
        protected override void OnActivated() {
            base.OnActivated();
            // A named key makes the model setting one of the conditions in the action's Active
            // list, next to OriginalAction below.
            fullTextFilterAction.Active["ActiveInModel"] = ((IXPPModelListView)View.Model).NestedTextSearch;
            if (fullTextFilterAction.Active["ActiveInModel"] == true) {
                FilterController filterController = Frame.GetController<FilterController>();
                filterController.FullTextSearchMode = ((IXPPModelListView)View.Model).NestedTextSearchMode;
                filterController.FullTextFilterAction.Active.Changed += new EventHandler<EventArgs>(Active_Changed);
                // Runs the handler once now, because Changed reports only later changes and the
                // action would otherwise not reflect the original action's current state.
                Active_Changed(filterController.FullTextFilterAction.Active, null);
                fullTextFilterAction.Caption = filterController.FullTextFilterAction.Caption;
                fullTextFilterAction.ToolTip = filterController.FullTextFilterAction.ToolTip;
                fullTextFilterAction.ImageName = filterController.FullTextFilterAction.ImageName;
                fullTextFilterAction.ShortCaption = filterController.FullTextFilterAction.ShortCaption;
                fullTextFilterAction.Execute += new ParametrizedActionExecuteEventHandler(fullTextFilterAction_Execute);
            }
        }
        void Active_Changed(object sender, EventArgs e) {
            // Casting the BoolList to bool yields its combined result across all entries.
            fullTextFilterAction.Active["OriginalAction"] = (bool)((DevExpress.ExpressApp.Utils.BoolList)sender);
        }
        protected override void OnDeactivated() {
            FilterController filterController = Frame.GetController<FilterController>();
            filterController.FullTextFilterAction.Active.Changed -= new EventHandler<EventArgs>(Active_Changed);
            fullTextFilterAction.Execute -= new ParametrizedActionExecuteEventHandler(fullTextFilterAction_Execute);
            base.OnDeactivated();
        }
        void fullTextFilterAction_Execute(object sender, ParametrizedActionExecuteEventArgs e) {
            FilterController filterController = Frame.GetController<FilterController>();
            // Re-checks the original action so that no search runs while it is inactive.
            if ((bool)filterController.FullTextFilterAction.Active) {
                filterController.FullTextFilterAction.DoExecute(e.ParameterCurrentValue);
            }
        }
    }
}
