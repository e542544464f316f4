// Stand-in for DevExpress XAF reports (outside code, not available here): the reports module and
// the storage of report layouts in ReportDataV2 objects.
using System.IO;
using DevExpress.Persistent.BaseImpl;
using DevExpress.XtraReports.UI;

namespace DevExpress.ExpressApp.ReportsV2
{
    public sealed class ReportsModuleV2 : ModuleBase
    {
        public ReportsModuleV2() { AdditionalExportedTypes.Add(typeof(ReportDataV2)); }
    }

    /// <summary>Keeps a report's layout (as saved by the report) in a ReportDataV2's Content.</summary>
    public class ReportStorage
    {
        public void SaveReport(ReportDataV2 reportData, XtraReport report)
        {
            var file = Path.GetTempFileName();
            try
            {
                report.SaveLayoutToXml(file);
                reportData.Content = File.ReadAllBytes(file);
                reportData.DisplayName = report.DisplayName;
            }
            finally { File.Delete(file); }
        }

        public XtraReport LoadReport(ReportDataV2 reportData)
        {
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(file, reportData.Content ?? new byte[0]);
                var report = new XtraReport();
                report.LoadLayoutFromXml(file);
                report.DisplayName = reportData.DisplayName;
                return report;
            }
            finally { File.Delete(file); }
        }
    }

    public static class ReportDataProvider
    {
        public static ReportStorage ReportsStorage { get; } = new ReportStorage();
    }
}
