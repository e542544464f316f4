using System.ComponentModel;
using DevExpress.ExpressApp.Model;

namespace FENNELIX.Base.Win {
    /// <summary>
    /// Application options for the Windows Forms platform: the font all controls use. Without a size
    /// the default font is kept; without a name only its size changes.
    /// </summary>
    public interface IXPPModelOptionsWin : IModelNode {
        [Category("Appearance")]
        [Description("Name of the font used by all controls")]
        string FontName { get; set; }
        [Category("Appearance")]
        [Description("Size (in points) of the font used by all controls")]
        float? FontSize { get; set; }
    }
}
