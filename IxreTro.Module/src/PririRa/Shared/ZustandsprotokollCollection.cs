/*
 * Carries the values for one report section of pictures: object name, ordered pictures, section
 * title, a legend switch and the creator line.
 */
using System;
using System.Linq;

using PririRa.BO;

namespace PririRa.Shared
{
    public class ZustandsprotokollCollection
    {
        public string ObjektDisplayName { get; set; }
        public IOrderedEnumerable<Picture> Pictures { get; set; }
        public String SectionTitle { get; set; }
        public bool PrintLegende { get; set; }
        public string ErstellerString { get; set; }
       
    }
}
