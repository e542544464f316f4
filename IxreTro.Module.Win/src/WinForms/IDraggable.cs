using System.Drawing;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.ExpressApp.Win;
using DevExpress.Persistent.BaseImpl;
using DevExpress.XtraReports.UI;

namespace IxreTro.Module.Win.WinForms
{
    public interface IDraggable
    {
        Control Parent { set; get; }
        Point Location { set; get; }
        event MouseEventHandler MouseDown;
        event MouseEventHandler MouseMove;
        event MouseEventHandler MouseUp;

        //usable parent
        Control DragParent { set; get; }

        //adjustments are absolute pixels to keep user unity experience
        int AdjustedX { set; get; }
        int AdjustedY { set; get; }

        // Scaled are in 'report space', but are continuously relative to mouse position. 
        // Keeps reports shared position when using inner margins in cell placement
        double ScaledX { set; get; }
        double ScaledY { set; get; }

        bool Dragging { set; get; }

        // Defines a non mouse captured area we 'owning' control is bound to
        double BoundLeft { set; get; }
        double BoundTop { set; get; }
        double BoundRight { set; get; }
        double BoundBottom { set; get; }

        //difference between control (top left) and cursor 
        Point CursorOffset { set; get; }

        //custom handling
        CustomMouseHandler CustomMouseDown { set; get; }
        CustomMouseHandler CustomMouseMove { set; get; }
        CustomMouseHandler CustomMouseUp { set; get; }
    }
}
