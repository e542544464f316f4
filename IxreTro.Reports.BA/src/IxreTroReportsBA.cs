/*
 * Declares an XAF module deriving from ModuleBase that adds no behavior of its own.
 */
namespace IxreTro.Reports.BA {
	using DevExpress.XtraReports.UI;
	using DevExpress.ExpressApp;
	using DevExpress.ExpressApp.Actions;
	using DevExpress.ExpressApp.Model;
	using XtraReports = DevExpress.XtraReports;
	public class IxreTroReportsBA : ModuleBase {
		/// <summary>
		/// Performs no setup, so all module behavior comes from ModuleBase.
		/// </summary>
		public IxreTroReportsBA() {
		}
	}
}
