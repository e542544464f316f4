/*
 * Exercises the capture screen's Windows Forms helpers on real controls. It covers filling and
 * selecting combo items, the ControlReel's vertical layout and closest-element search, dragging a
 * DraggableLabel into another parent with clipped and scaled coordinates and then undoing the
 * drag, painting the label whole under a partial clip, centring a control, and building a report
 * name. Tests that depend on layout or screen coordinates show a real Form first. The drag test
 * moves the real cursor before raising MouseDown with all-zero event coordinates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.ExpressApp.Xpo;
using DevExpress.XtraEditors;
using IxreTro.Module;
using IxreTro.Module.Win.Reports;
using IxreTro.Module.Win.WinForms;
using PririRa.BO;
using PririRa.Shared;
using Xunit;

namespace IxreTro.Tests
{
    /// <summary>The capture screen's helpers that need no running application (under Xvfb).</summary>
    public class WinFormsTests
    {
        [Fact]
        public void ComboHelperFillsAndSelects()
        {
            var combo = new ComboBox();
            // The map overrides the text of Unspecified only, yet six items appear, so the other
            // entries come from the enum itself.
            combo.InitializeFromEnumMap(new Dictionary<Rissklasse, string> { { Rissklasse.Unspecified, "Salz" } });
            Assert.Equal(6, combo.Items.Count);
            combo.SelectByObject(Rissklasse.Breit);
            Assert.Equal(Rissklasse.Breit, combo.SelectedObject<Rissklasse>());
            // Matching is on display text, so the overridden "Salz" selects Unspecified.
            combo.SelectByText("Salz");
            Assert.Equal(Rissklasse.Unspecified, combo.SelectedObject<Rissklasse>());
            combo.SelectByObject(null);
            // Selecting null clears the selection, leaving index -1.
            Assert.Equal(-1, combo.SelectedIndex);
            // A value not in the list is added and selected only because addIfNotExisting is set;
            // it need not be of the enum type.
            combo.SelectByObject("neu", addIfNotExisting: true);
            Assert.Equal("neu", combo.SelectedObject<string>());
        }

        [Fact]
        public void ControlReelLaysOutAndFindsTheClosest()
        {
            using (var form = new Form { Size = new Size(600, 400) })
            {
                var reel = new ControlReel { Dock = DockStyle.Fill };
                form.Controls.Add(reel);
                reel.Init(10, 15, 100, 50, 10);
                var items = new List<LabelControl>();
                for (int i = 0; i < 3; i++) { var l = new LabelControl(); items.Add(l); reel.Add(l); }
                form.Show();
                // Elements are stacked 60 apart from a top of 15, so the third sits at y = 15 + 2
                // × 60 = 135, at x 10.
                Assert.Equal(new Point(10, 135), items[2].Location);
                Assert.Equal(60, reel.ElementDistance);
                Assert.True(reel.IsExtremal(items[0]) && reel.IsLast(items[2]) && !reel.IsExtremal(items[1]));
                // In the parent's coordinates, y 80 falls inside the second element, which spans
                // 75 to 125 (15 + 60 = 75, plus a height of 50).
                Point nearSecond = items[1].Parent.PointToScreen(new Point(60, 80));
                Assert.Same(items[1], reel.GetClosest(nearSecond));
                // Passing an element excludes it from the search, so another element is returned.
                Assert.NotSame(items[1], reel.GetClosest(nearSecond, items[1]));
                reel.AppendDummy(); // a drag leaves the last slot, and ends
                reel.RemoveDummy();
                var fourth = new LabelControl();
                reel.Add(fourth);
                // After the dummy is appended and removed, three elements remain, so the fourth
                // lands at 15 + 3 × 60 = 195.
                Assert.Equal(new Point(10, 195), fourth.Location);
            }
        }

        [Fact]
        public void DraggingClipsToTheParentAndUndoes()
        {
            using (var form = new Form { Size = new Size(700, 500), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) })
            {
                var home = new Panel { Bounds = new Rectangle(0, 0, 100, 100) };
                var board = new Panel { Bounds = new Rectangle(100, 0, 500, 400) };
                form.Controls.Add(home); form.Controls.Add(board);
                var flag = new DraggableLabel { Location = new Point(5, 5), DragParent = board };
                home.Controls.Add(flag);
                flag.MakeDraggable();
                form.Show();
                // Lets the form create its handles and lay out before screen coordinates are
                // computed.
                Application.DoEvents();

                // (900, -50) lies to the right of and above the 500 × 400 board, so the drop
                // position is clipped to the board's top edge and right side.
                Cursor.Position = board.PointToScreen(new Point(900, -50));
                DraggableExt.Draggable_MouseDown(flag, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Assert.Same(board, flag.Parent);
                // The clipped X of 490 over the board's width of 500 gives 0.98, and Y clipped to
                // the top gives 0.
                Assert.Equal(0.98, flag.ScaledX);
                Assert.Equal(0.0, flag.ScaledY);
                Assert.Equal(490, flag.AdjustedX);

                // A second press before the undo must not replace the saved starting point: the
                // undo still returns the label to home at (5, 5).
                DraggableExt.Draggable_MouseDown(flag, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)); // pressed again before the undo
                flag.UndoDrag();
                Assert.Same(home, flag.Parent);
                Assert.Equal(new Point(5, 5), flag.Location);
            }
        }

        [Fact]
        public void FlagIsPaintedWholeWhenOnlyPartIsInvalidated()
        {
            using (var flag = new DraggableLabel { Size = new Size(40, 20), Text = "" })
            using (var bmp = new Bitmap(40, 20))
            using (var g = Graphics.FromImage(bmp))
            {
                var left = new Rectangle(0, 0, 20, 20);
                g.SetClip(left);
                // OnPaint is protected, so it is invoked through reflection with event args whose
                // clip covers only the left half.
                typeof(DraggableLabel).GetMethod("OnPaint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(flag, new object[] { new PaintEventArgs(g, left) });
                Assert.NotEqual(0, bmp.GetPixel(19, 2).A); // inside the flag's ellipse, outside a circle in the left half
            }
        }

        [Fact]
        public void CentresOnARectangle()
        {
            var c = new Control { Size = new Size(100, 40), Location = new Point(7, 9) };
            // The centred position is x = (400 − 100) / 2 = 150 and y = (100 − 40) / 2 = 30, which
            // does not include the rectangle's offset of 50.
            Assert.Equal(new Point(150, 30), LayoutHelper.CenterOnRectangle(c, new Rectangle(50, 50, 400, 100)));
            // With horizontal centring off, the control keeps its current X of 7 and only Y is
            // centred.
            Assert.Equal(new Point(7, 30), LayoutHelper.CenterOnRectangle(c, new Rectangle(0, 0, 400, 100), centerHorizontally: false));
        }

        [Fact]
        public void ReportNameJoinsCommissionProtocolAndObject()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sqlite");
            var os = new XPObjectSpaceProvider("Data Source=" + file).CreateObjectSpace();
            var prot = os.CreateObject<Protocol>();
            prot.Commission = os.CreateObject<Commission>();
            prot.Commission.Bezeichnung = "Tunnel";
            prot.Bezeichnung = "P7";
            prot.Objekt.Bezeichnung = "Haus A" + Environment.NewLine + "Hinterhaus";
            // Commission, protocol and object names are joined with spaced dashes, and a line
            // break inside a name becomes ", ".
            Assert.Equal("Tunnel – P7 – Haus A, Hinterhaus", ReportUtil.Instance.DisplayReportName(prot));
            File.Delete(file);
        }
    }
}
