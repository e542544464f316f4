/*
 * Shows the actions toolbar of nested list views: once their controls exist, it asks the frame's
 * ToolbarVisibilityController to make that toolbar visible.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win.SystemModule;

namespace FENNELIX.Base.Win {
    public class Fix12_1_4_ToolbarVisibilityController :ViewController {
        public Fix12_1_4_ToolbarVisibilityController() {
            TargetViewType = ViewType.ListView;
            TargetViewNesting = Nesting.Nested;
        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            ToolbarVisibilityController ctrl = Frame.GetController<ToolbarVisibilityController>();
            ctrl.SetToolbarVisibility(true);
        }
    }
}
