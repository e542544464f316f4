using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;

namespace FENNELIX.Base.Win.RichEdit {
    /// <summary>
    /// A control holding a RichEditControl that fills it; editors showing rich text use it as their
    /// control, and code reaches the text control through RichEditControl.
    /// </summary>
    public class RichEditContainer : XtraUserControl {
        public RichEditContainer() {
            RichEditControl = new RichEditControl();
            RichEditControl.Dock = DockStyle.Fill;
            Controls.Add(RichEditControl);
        }

        public RichEditControl RichEditControl { get; private set; }
    }
}
