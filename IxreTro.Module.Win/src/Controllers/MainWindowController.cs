/*
 * Declares a window controller that subscribes to the frame's TemplateChanged event on activation
 * and removes the subscription on deactivation. While it is active, each template change runs a
 * check of whether the new template is a RibbonForm.
 */
namespace IxreTro.Module.Win.Controllers {
    using DevExpress.ExpressApp;
    using DevExpress.XtraBars.Ribbon;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Linq.Expressions;

    public class MainWindowController : WindowController {
        private IContainer components = null;
        public MainWindowController() {
            InitializeComponent();
        }
        protected override void OnActivated() {
            base.OnActivated();
            Frame.TemplateChanged += Frame_TemplateChanged;
        }

        private void Frame_TemplateChanged(object sender, System.EventArgs e) {
            if (Frame.Template is RibbonForm) {
            }
        }
        protected override void OnDeactivated() {
            base.OnDeactivated();
            // Removing the handler keeps the frame from holding a reference to this controller
            // after deactivation. It also stops a second activation from subscribing the same
            // handler twice.
            Frame.TemplateChanged -= Frame_TemplateChanged;
        }
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();

        }
    }
}
