/*
 * One table-of-contents entry: a title, its page number and the data source it belongs to.
 */
using System;

namespace PririRa.Shared
{
    [System.Diagnostics.DebuggerDisplay("{Title}: {PageNo}")]
    public class TOCSection
    {
        public TOCDataSource TOCDataSource { get; set; }
        public String Title { get; set; }
        public int PageNo { get; set; }
    }
}
