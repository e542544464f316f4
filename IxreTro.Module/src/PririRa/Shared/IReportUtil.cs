/*
 * Declares what a report helper must offer: building a protocol report from settings and a
 * section-to-report Guid map, preloading images, and appending a stored report.
 */
using DevExpress.Xpo;
using DevExpress.XtraReports.UI;
using PririRa.BO;
using System;
using System.Collections.Generic;

namespace PririRa.Shared
{
	public interface IReportUtil
	{
		XtraReport GenerateProtocolReport(Protocol prot, CustomSettings settings, Dictionary<ReportSection, Guid> reportMap);

		void ForceLoadAllImages(Protocol prot);

		void ForceLoadImages(IEnumerable<PictureBase> pics);

		void AppendReport(UnitOfWork uow, Guid reportOid, XtraReport destinationReport, object dataSource);
	}

}
