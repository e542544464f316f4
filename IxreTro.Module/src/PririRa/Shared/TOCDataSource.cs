/*
 * Pairs a protocol with its table-of-contents sections; the list is created once and callers add
 * to it, since it has no setter.
 */
using System.Collections.Generic;

namespace PririRa.Shared
{
    public class TOCDataSource
    {
        public TOCDataSource()
        {
            _Sections = new List<TOCSection>();
        }

        public PririRa.BO.Protocol Protocol { get; set; }

        List<TOCSection> _Sections;
        public List<TOCSection> Sections { get { return _Sections; } }
    }
}
