/*
 * Seven report sections, each matching an Is…Active flag in CustomSettings.
 */
namespace PririRa.Shared
{
	public enum ReportSection
	{
		Titelblatt,
		Impressum,
		TOC,
		Informationsseite,
		Zustandsprotokoll,
		Schlussbemerkung,
		ZusatzbilderReport
	}

}
