/*
 * Makes the running XafApplication reachable without a controller reference. The constructor
 * limits the controller to the main window, and activation copies its Application into a static
 * property shared by all code in the process.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;

namespace FENNELIX.Base
{
    // For more typical usage scenarios, be sure to check out http://documentation.devexpress.com/#Xaf/clsDevExpressExpressAppViewControllertopic.
    public class FENNELIXMainWinController : WindowController
    {
        private IContainer components;

        public FENNELIXMainWinController()
        {
            InitializeComponent();
            RegisterActions(components);
            // Restricting the controller to the main window means OnActivated, and so the static
            // assignment, runs only for the main window.
            TargetWindowType = WindowType.Main;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // The property is overwritten on each activation and stays null until the main window
            // has first activated.
            XafApplication = this.Application;
        }

        public static XafApplication XafApplication { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }

}
