/*
 * Declares a view controller with no actions or event handlers; its Dispose releases the
 * components container only when one has been assigned.
 */
namespace IxreTro.Module.Win.Controllers {
    using DevExpress.ExpressApp;
    using System.ComponentModel;

    public class HideToolbarsController : ViewController {
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            this.TypeOfView = typeof(View);
        }
        private IContainer components = null;
        public HideToolbarsController() {
        }
    }
}
