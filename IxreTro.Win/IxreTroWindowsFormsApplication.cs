using DevExpress.ExpressApp.Win;

namespace IxreTro.Win {
    /// <summary>
    /// The application: the framework's modules, FENNELIX's and IxreTro's.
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
    }
}
