/*
 * Declares a DevExpress XAF module that adds nothing beyond ModuleBase's default behavior.
 */
namespace IxreTro.Reports.FENROMEX {
    using DevExpress.ExpressApp;

    public class IxreTroReportsFENROMEX : ModuleBase {
        public IxreTroReportsFENROMEX() {
        }
    }
}
