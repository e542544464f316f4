using System.Drawing;
using DevExpress.XtraGrid.Views.Base;
using FENNELIX.Utils.OrderedList;
namespace FENNELIX.Base.OrderedList {
	public partial class OrderedListViewControllerWin {
		/// <summary>
		/// While a row is dragged over another one, draws a red line across the hovered row: at its top when
		/// the dragged row comes from below, at its bottom when it comes from above. The drop index is the
		/// hovered row's sort value one step before or after it, so the dropped row lands on the line.
		/// </summary>
		private void view_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e) {
			if(suspendCustomDraw || !drawRedLine || painter == null || dragOverHitInfo == null || downHitInfo == null) return;
			if(e.RowHandle != dragOverHitInfo.RowHandle) return;
			object destination = painter.View.GetRow(e.RowHandle);
			if(destination == null) return;
			suspendCustomDraw = true;
			try {
				bool above = dragOverHitInfo.RowHandle < downHitInfo.RowHandle;
				destIndex = destination.GetInt(SortPropertyName) + (above ? -1 : 1);
				e.DefaultDraw();
				int y = above ? e.Bounds.Top : e.Bounds.Bottom - 1;
				using(Pen pen = new Pen(Color.Red, 2)) {
					e.Graphics.DrawLine(pen, e.Bounds.Left, y, e.Bounds.Right, y);
				}
				e.Handled = true;
			}
			finally {
				suspendCustomDraw = false;
			}
		}
	}
}
