/*
 * Non-persistent XPO base for report parameter objects, carrying an export format. The
 * AfterConstruction override only calls the base version.
 */
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using FENNELIX.Utils;

namespace FENNELIX.Utils.Misc {
    [NonPersistent, ImageName("BO_Report")]
    public abstract class ReportParams : XPObject {
        public ReportParams(Session session)
            : base(session) {
        }

        public override void AfterConstruction() {
            base.AfterConstruction();
        }

        public ReportExportFormat ExportFormat { get; set; }
    }
}
