using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win;
using PririRa.BO;

namespace IxreTro.Win {
    /// <summary>
    /// The application: the framework's modules, FENNELIX's and IxreTro's. Besides the classes marked for
    /// navigation, the text blocks and the custom settings are reached from the navigation list; the
    /// commissions are shown first.
    /// </summary>
    public class IxreTroWindowsFormsApplication : WinApplication {
        public IxreTroWindowsFormsApplication() {
            ApplicationName = "IxreTro";
            Modules.Add(new DevExpress.ExpressApp.SystemModule.SystemModule());
            Modules.Add(new DevExpress.ExpressApp.Win.SystemModule.SystemWindowsFormsModule());
            Modules.Add(new FENNELIX.Settings.FENNELIXSettingsModule());
            Modules.Add(new FENNELIX.Base.FENNELIXMainBaseModule());
            Modules.Add(new FENNELIX.Base.Win.FENNELIXMainWindowsFormsModule());
            Modules.Add(new IxreTro.Module.IxreTroModule());
            Modules.Add(new IxreTro.Module.Win.IxreTroWindowsFormsModule());
        }

        public override void Setup() {
            base.Setup();
            foreach (var type in new[] { typeof(Textbaustein), typeof(CustomSettings) })
                Model.NavigationItems.AddNode<IModelNavigationItem>(type.Name).View = Model.BOModel[type.FullName].DefaultListView;
            Model.NavigationItems.StartupNavigationItem = Model.NavigationItems[nameof(Commission)];
        }
    }
}
