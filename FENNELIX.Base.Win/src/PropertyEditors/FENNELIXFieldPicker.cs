/*
 * Field picker whose ResetClassType rebuilds an open popup form so it reflects a newly assigned
 * class type.
 */
using DevExpress.ExpressApp.Win.Core.ModelEditor;
using DevExpress.ExpressApp;

namespace FENNELIX.Base.Win.PropertyEditors {
    public class FENNELIXFieldPicker : FieldPicker {
        public void ResetClassType() {
            if(PopupForm != null) {
                DestroyPopupForm();
                CreatePopupForm();
            }
        }
    }
}
