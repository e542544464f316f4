/*
 * Lets users reorder rows of a grid list view by drag and drop, storing the new order in the
 * property named by SortPropertyName, and pins tree lists to that same order. CustomizeListControl
 * finds the grid or tree list; for a grid it hides the sort column, sorts by it ascending, blocks
 * user sorting and grouping, and hooks mouse and drag events. A left-button press on a row is kept
 * in downHitInfo and becomes a drag once the pointer leaves the system drag rectangle. DragOver
 * tracks the target row in dragOverHitInfo, and DragDrop moves the source object through
 * OrderedListHelper and then raises ObjectDropped and OnAfterMove.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.TreeListEditors.Win;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.Drawing;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using FENNELIX.Utils.OrderedList;
namespace FENNELIX.Base.OrderedList {
	public partial class OrderedListViewControllerWin : OrderedListViewController {
		/// <summary>
		/// The grid's main view; it stays null for tree lists or when the editor has no grid.
		/// </summary>
		private GridView view;
		private GridControl wingrid;
		private GridPainter painter;
		/// <summary>
		/// Row pressed with the left button with no modifier keys; it is the drag source until the
		/// drag starts.
		/// </summary>
		private GridHitInfo downHitInfo;
		/// <summary>
		/// Last row under the pointer during a drag; DragDrop reads the destination row from it.
		/// </summary>
		private GridHitInfo dragOverHitInfo;
		private int destIndex;
		private bool drawRedLine;
		private bool suspendCustomDraw;
		public OrderedListViewControllerWin() {
		}
		/// <summary>
		/// Controls exist only from this point, so the frame template's Enter handler can be
		/// attached here.
		/// </summary>
		protected override void OnViewControlsCreated() {
			base.OnViewControlsCreated();
			Control frameControl = Frame.Template as Control;
			frameControl.Enter += frameControl_Enter;
		}
		/// <summary>
		/// Reloads the root list's collection each time its window is entered, so edits saved in
		/// other windows show up; nested views are left alone.
		/// </summary>
		private void frameControl_Enter(object sender, EventArgs e) {
			if(View != null) {
				if(View.IsRoot) {
					((DevExpress.ExpressApp.ListView)View).CollectionSource.Reload();
				}
			}
		}
		private void frameControl_GotFocus(object sender, EventArgs e) {
		}
		/// <summary>
		/// Uses the grid from a GridListEditor, otherwise takes the view control itself if it is a
		/// GridControl; a tree list is handled only when no grid was found.
		/// </summary>
		protected override void CustomizeListControl() {
			GridListEditor listEditor = ((DevExpress.ExpressApp.ListView)View).Editor as GridListEditor;
			if(listEditor != null) {
				wingrid = ((WinColumnsListEditor)listEditor).Grid;
			}
			else {
				wingrid = View.Control as GridControl;
			}
			TreeListEditor treeEditor = ((DevExpress.ExpressApp.ListView)View).Editor as TreeListEditor;
			if(wingrid != null) {
				CustomizeWinGrid(wingrid);
			}
			else if(treeEditor != null) {
				CustomizeWinTree(treeEditor);
			}
		}
		/// <summary>
		/// Sorts only by the hidden order column, so a tree list always shows the stored order, and
		/// turns off sorting on every other column.
		/// </summary>
		private void CustomizeWinTree(TreeListEditor treeListEditor) {
			treeListEditor.TreeList.ClearSorting();
			foreach(TreeListColumn column in treeListEditor.TreeList.Columns) {
				if(column.FieldName == SortPropertyName) {
					column.Visible = false;
					column.SortIndex = 0;
					column.SortOrder = SortOrder.Ascending;
				}
				else {
					column.SortIndex = -1;
					column.SortOrder = SortOrder.None;
					column.OptionsColumn.AllowSort = false;
				}
			}
		}
		/// <summary>
		/// Disables user sorting and grouping so row positions match the order property, since a
		/// drop moves items by index.
		/// </summary>
		private void CustomizeWinGrid(GridControl wingrid) {
			try {
				view = wingrid.MainView as GridView;
				view.OptionsCustomization.AllowSort = false;
				view.OptionsCustomization.AllowGroup = false;
				view.OptionsView.ShowGroupPanel = false;
				view.SortInfo.ClearSorting();
				painter = new GridPainter(view);
				wingrid.DragOver += new DragEventHandler(wingrid_DragOver);
				wingrid.DragDrop += new DragEventHandler(wingrid_DragDrop);
				wingrid.DragLeave += new EventHandler(wingrid_DragLeave);
				view.MouseDown += new MouseEventHandler(view_MouseDown);
				view.MouseMove += new MouseEventHandler(view_MouseMove);
				view.RowStyle += view_RowStyle;
				view.CustomDrawCell += view_CustomDrawCell;
				// Only the first column bound to the order property is changed; the loop stops
				// there.
				foreach(GridColumn column in view.Columns) {
					if(column.FieldName == SortPropertyName) {
						column.Visible = false;
						column.SortIndex = 0;
						column.SortOrder = ColumnSortOrder.Ascending;
						break;
					}
				}
			}
			catch { }
		}
		/// <summary>
		/// Detaches the handlers and allows sorting and grouping again, because another view may
		/// reuse the same grid.
		/// </summary>
		protected override void OnDeactivated() {
			Control frameControl = Frame.Template as Control;
			if(frameControl != null) {
				frameControl.Enter -= frameControl_Enter;
			}
			if(wingrid != null) {
				wingrid.DragOver -= new DragEventHandler(wingrid_DragOver);
				wingrid.DragDrop -= new DragEventHandler(wingrid_DragDrop);
				wingrid.DragLeave -= new EventHandler(wingrid_DragLeave);
			}
			if(view != null) {
				view.OptionsCustomization.AllowSort = true;
				view.OptionsCustomization.AllowGroup = true;
				view.MouseDown -= new MouseEventHandler(view_MouseDown);
				view.MouseMove -= new MouseEventHandler(view_MouseMove);
				view.CustomDrawCell -= view_CustomDrawCell;
				view.RowStyle -= view_RowStyle;
			}
			base.OnDeactivated();
		}
		private void view_RowStyle(object sender, RowStyleEventArgs e) {
			// Makes the row style take priority over other appearance settings for the row.
			e.HighPriority = true;
		}
		private void view_MouseDown(object sender, MouseEventArgs e) {
			GridView view = sender as GridView;
			downHitInfo = null;
			GridHitInfo hitInfo = view.CalcHitInfo(new Point(e.X, e.Y));
			// With Ctrl, Shift or Alt held, no drag source is kept, so modifier clicks keep their
			// usual grid behavior.
			if(Control.ModifierKeys != Keys.None) return;
			if(e.Button == MouseButtons.Left && hitInfo.InRow) {
				downHitInfo = hitInfo;
			}
		}
		private void view_MouseMove(object sender, MouseEventArgs e) {
			if(e.Button == MouseButtons.Left && downHitInfo != null) {
				Size dragSize = SystemInformation.DragSize;
				// The rectangle is centred on the press point. For example, with a 4x4 drag size
				// and a press at (100,50) it covers x 98–101 and y 48–51, so moving to (103,50)
				// starts the drag.
				Rectangle dragRect = new Rectangle(new Point(downHitInfo.HitPoint.X - dragSize.Width / 2, downHitInfo.HitPoint.Y - dragSize.Height / 2), dragSize);
				if(!dragRect.Contains(new Point(e.X, e.Y)) && !view.IsNewItemRow(downHitInfo.RowHandle)) {
					bool cancel;
					// Derived controllers can veto the move of this object before any drag starts.
					OnBeforeMove(view.GetRow(downHitInfo.RowHandle), out cancel);
					if(cancel) return;
					// DoDragDrop blocks until the drop ends, so DragDrop still reads downHitInfo;
					// it is cleared only afterwards.
					view.GridControl.DoDragDrop(downHitInfo, DragDropEffects.All);
					downHitInfo = null;
				}
			}
		}
		private void wingrid_DragOver(object sender, DragEventArgs e) {
			drawRedLine = false;
			e.Effect = DragDropEffects.None;
			GridHitInfo sourceHitInfo = e.Data.GetData(typeof(GridHitInfo)) as GridHitInfo;
			if(sourceHitInfo != null) {
				GridHitInfo destHitInfo = view.CalcHitInfo(wingrid.PointToClient(new Point(e.X, e.Y)));
				// A drop is allowed only on another row; hovering over the source row or outside
				// the rows shows no effect.
				if(destHitInfo.InRow && destHitInfo.RowHandle != sourceHitInfo.RowHandle) {
					drawRedLine = true;
					dragOverHitInfo = destHitInfo;
					e.Effect = DragDropEffects.Move;
					view.Invalidate();
				}
				// Recorded even when the drop is not allowed, so dragOverHitInfo always holds the
				// latest pointer position.
				dragOverHitInfo = destHitInfo;
			}
			else {
				dragOverHitInfo = null;
				view.Invalidate();
			}
		}
		private void wingrid_DragLeave(object sender, EventArgs e) {
			dragOverHitInfo = null;
			view.Invalidate();
		}
		public delegate void ObjectDroppedHandler(object source, object destination, IEnumerable collection);
		public event ObjectDroppedHandler ObjectDropped;
		/// <summary>
		/// The source comes from the press point and the destination from the last DragOver; the
		/// move happens before listeners are told.
		/// </summary>
		private void wingrid_DragDrop(object sender, DragEventArgs e) {
			object source = view.GetRow(downHitInfo.RowHandle);
			object destination = view.GetRow(dragOverHitInfo.RowHandle);
			OrderedListHelper.MoveToIndex(source, destIndex, SortPropertyName, objectCollection);
			OnObjectDropped(source, destination, objectCollection);
			OnAfterMove(source);
			dragOverHitInfo = null;
		}
		protected virtual void OnObjectDropped(object source, object destination, IEnumerable collection) {
			if(ObjectDropped != null) {
				ObjectDropped(source, destination, collection);
			}
		}
	}
}
