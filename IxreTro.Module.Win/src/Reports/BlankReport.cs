/*
 * Creates an empty A4 report with fixed margins and no controls.
 */
using DevExpress.XtraReports.UI;

namespace IxreTro.Module.Win.Reports {
	public partial class BlankReport : DevExpress.XtraReports.UI.XtraReport {
		public BlankReport() {
			InitializeComponent();
		}
	}
}
