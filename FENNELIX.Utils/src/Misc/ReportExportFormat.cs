/*
 * Choices of report output: Preview, Pdf, Excel or Word.
 */
namespace FENNELIX.Utils.Misc
{


    public enum ReportExportFormat
    {
        Preview, Pdf, Excel, Word
    }

}
