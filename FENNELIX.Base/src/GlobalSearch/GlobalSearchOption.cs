/*
 * Holds the settings for one class in global search. Icon, ObjectType, Search and IncludeInactive
 * are browsable, while Browsable(false) hides SupportsActiveFlag and ModelClassNode.
 */
using System.Drawing;
using DevExpress.Utils.Serializing;
using System.ComponentModel;
using DevExpress.ExpressApp;

namespace FENNELIX.Base.GlobalSearch
{
    public class GlobalSearchOption
    {
     
        public Image Icon { get; set; }
        public string ObjectType { get; set; }
        public bool Search { get; set; }
        public bool IncludeInactive { get; set; }
        [Browsable(false)]
        public bool SupportsActiveFlag { get; set; }
        [Browsable(false)]
        public IXPPModelClass ModelClassNode { get; set; }
    }
}
