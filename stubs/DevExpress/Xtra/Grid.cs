// Stand-in for DevExpress XtraGrid and XtraTreeList (outside code, not available here): the grid is a
// DataGridView; its GridView speaks of rows by "row handle", which here is the row index.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid {
	public partial class GridControl : DataGridView {
		BaseView mainView;
		public GridControl() {
			AutoGenerateColumns = true;
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			ReadOnly = true;
			RowHeadersVisible = false;
			SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			MainView = new GridView();
		}
		public BaseView MainView {
			get => mainView;
			set { mainView?.Attach(null); mainView = value; value?.Attach(this); }
		}
	}
}

namespace DevExpress.XtraGrid.Columns {
	public class OptionsColumn { public bool AllowSort { get; set; } = true; public bool AllowEdit { get; set; } = true; }

	/// <summary>A grid column: a view of one DataGridView column.</summary>
	public partial class GridColumn {
		internal GridColumn(DataGridViewColumn column) { Column = column; }
		internal DataGridViewColumn Column { get; }
		public string FieldName { get => Column.DataPropertyName; set => Column.DataPropertyName = value; }
		public string Caption { get => Column.HeaderText; set => Column.HeaderText = value; }
		public bool Visible { get => Column.Visible; set => Column.Visible = value; }
		public int VisibleIndex { get => Column.Visible ? Column.DisplayIndex : -1; set { Column.Visible = value >= 0; if (value >= 0) Column.DisplayIndex = value; } }
		public int Width { get => Column.Width; set => Column.Width = value; }
		/// <summary>
		/// SortIndex is only stored in this stub and sorts nothing. In XtraGrid, setting it sorts
		/// the view by that column.
		/// </summary>
		public int SortIndex { get; set; } = -1;
		/// <summary>
		/// AllowSort and AllowEdit are only stored, and no code here reads them. In XtraGrid they
		/// stop the user from sorting or editing the column.
		/// </summary>
		public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
	}

	public class GridColumnCollection : IEnumerable<GridColumn> {
		readonly ColumnView view;
		readonly Dictionary<DataGridViewColumn, GridColumn> wrappers = new Dictionary<DataGridViewColumn, GridColumn>();
		internal GridColumnCollection(ColumnView view) { this.view = view; }
		IEnumerable<DataGridViewColumn> Cols => view.GridControl?.Columns.Cast<DataGridViewColumn>() ?? Enumerable.Empty<DataGridViewColumn>();
		GridColumn Wrap(DataGridViewColumn c) {
			if (!wrappers.TryGetValue(c, out var w)) wrappers[c] = w = new GridColumn(c);
			return w;
		}
		public int Count => Cols.Count();
		public GridColumn this[int index] => Wrap(Cols.ElementAt(index));
		public GridColumn this[string fieldName] => Cols.Where(c => c.DataPropertyName == fieldName || c.Name == fieldName).Select(Wrap).FirstOrDefault();
		/// <summary>
		/// The column added here is visible. In XtraGrid, AddField adds a hidden column and
		/// AddVisible adds a shown one.
		/// </summary>
		public GridColumn AddField(string fieldName) {
			var c = new DataGridViewTextBoxColumn { DataPropertyName = fieldName, Name = fieldName, HeaderText = fieldName };
			view.GridControl.Columns.Add(c);
			return Wrap(c);
		}
		public GridColumn AddVisible(string fieldName, string caption) { var c = AddField(fieldName); c.Caption = caption; return c; }
		public void Clear() { view.GridControl?.Columns.Clear(); wrappers.Clear(); }
		public IEnumerator<GridColumn> GetEnumerator() => Cols.Select(Wrap).ToList().GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}

namespace DevExpress.XtraGrid.Views.Base {
	public class BaseViewInfo {
		internal BaseViewInfo(BaseView view) { View = view; }
		public BaseView View { get; }
	}

	/// <summary>The view of a grid: it forwards the grid's events with itself as sender.</summary>
	public abstract class BaseView : Component {
		public GridControl GridControl { get; private set; }
		public event EventHandler DataSourceChanged;
		public event MouseEventHandler MouseDown;
		public event MouseEventHandler MouseMove;
		public event MouseEventHandler MouseUp;
		public event EventHandler DoubleClick;
		internal virtual void Attach(GridControl grid) {
			if (GridControl != null) Unhook(GridControl);
			GridControl = grid;
			if (grid != null) Hook(grid);
		}
		void Relay(object s, EventArgs e) => DataSourceChanged?.Invoke(this, e);
		void Down(object s, MouseEventArgs e) => MouseDown?.Invoke(this, e);
		void Move(object s, MouseEventArgs e) => MouseMove?.Invoke(this, e);
		void Up(object s, MouseEventArgs e) => MouseUp?.Invoke(this, e);
		void Double(object s, EventArgs e) => DoubleClick?.Invoke(this, e);
		protected virtual void Hook(GridControl g) { g.DataSourceChanged += Relay; g.MouseDown += Down; g.MouseMove += Move; g.MouseUp += Up; g.DoubleClick += Double; }
		protected virtual void Unhook(GridControl g) { g.DataSourceChanged -= Relay; g.MouseDown -= Down; g.MouseMove -= Move; g.MouseUp -= Up; g.DoubleClick -= Double; }
		public virtual void Invalidate() => GridControl?.Invalidate();
		public virtual BaseViewInfo GetViewInfo() => new BaseViewInfo(this);
	}

	public class ColumnView : BaseView {
		public ColumnView() { Columns = new GridColumnCollection(this); }
		public GridColumnCollection Columns { get; }
		IEnumerable<DataGridViewRow> Rows => GridControl?.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow) ?? Enumerable.Empty<DataGridViewRow>();
		public int RowCount => Rows.Count();
		/// <summary>
		/// This stub returns the list index unchanged. In XtraGrid it converts a data source index
		/// to the row's handle, which differs from it once the rows are sorted.
		/// </summary>
		public int GetRowHandle(int listIndex) => listIndex;
		public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < (GridControl?.Rows.Count ?? 0);
		public bool IsNewItemRow(int rowHandle) => IsValidRowHandle(rowHandle) && GridControl.Rows[rowHandle].IsNewRow;
		public object GetRow(int rowHandle) => IsValidRowHandle(rowHandle) ? GridControl.Rows[rowHandle].DataBoundItem : null;
		public int FocusedRowHandle {
			get => GridControl?.CurrentRow?.Index ?? -1;
			set { if (IsValidRowHandle(value)) GridControl.CurrentCell = GridControl.Rows[value].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible); }
		}
		public object GetFocusedRow() => GetRow(FocusedRowHandle);
		public int[] GetSelectedRows() => GridControl?.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray() ?? new int[0];
	}

	public class RowCellCustomDrawEventArgs : EventArgs {
		internal RowCellCustomDrawEventArgs(Graphics g, Rectangle bounds, int rowHandle, GridColumn column, object cellValue) {
			Graphics = g; Bounds = bounds; RowHandle = rowHandle; Column = column; CellValue = cellValue;
		}
		public Graphics Graphics { get; }
		public Rectangle Bounds { get; }
		public int RowHandle { get; }
		public GridColumn Column { get; }
		public object CellValue { get; }
		/// <summary>
		/// Appearance changes made by a CustomDrawCell handler are never applied in this stub.
		/// XtraGrid paints the cell with them when the handler leaves Handled false.
		/// </summary>
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public bool Handled { get; set; }
		internal Action Draw;
		/// <summary>Paints the cell as the grid would (so a handler can draw over it and set Handled).</summary>
		public void DefaultDraw() => Draw?.Invoke();
	}
	public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid {
	public enum GroupFooterShowMode { Hidden, VisibleIfExpanded, VisibleAlways }

	public class GridOptionsCustomization {
		readonly GridView view; bool allowSort = true;
		internal GridOptionsCustomization(GridView view) { this.view = view; }
		public bool AllowSort {
			get => allowSort;
			set { allowSort = value; foreach (var c in view.Columns) c.Column.SortMode = value ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable; }
		}
		public bool AllowGroup { get; set; } = true;
	}
	public class GridOptionsView {
		public bool ShowGroupPanel { get; set; } = true;
		/// <summary>
		/// The default here is Hidden, the enum's first member, while XtraGrid defaults to
		/// VisibleIfExpanded. ShowGroupPanel is likewise only stored, since this grid shows no
		/// groups or group panel.
		/// </summary>
		public GroupFooterShowMode GroupFooterShowMode { get; set; }
	}
	public class GridColumnSortInfoCollection {
		readonly GridView view;
		internal GridColumnSortInfoCollection(GridView view) { this.view = view; }
		public void ClearSorting() { foreach (var c in view.Columns) c.SortIndex = -1; }
	}
	/// <summary>Summaries shown in group footers; the grid shows no groups, so they are only kept.</summary>
	public partial class GridGroupSummaryItem {
		public string FieldName { get; set; }
		public GridColumn ShowInGroupColumnFooter { get; set; }
	}
	public partial class GridGroupSummaryItemCollection : List<GridGroupSummaryItem> { }

	public class RowStyleEventArgs : EventArgs {
		internal RowStyleEventArgs(int rowHandle) { RowHandle = rowHandle; }
		public int RowHandle { get; }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		/// <summary>
		/// HighPriority is never read in this stub. In XtraGrid it lets the row's appearance take
		/// precedence over the focused and selected row appearances. The colors and font are
		/// written into the row's DefaultCellStyle, so they stay on later paints even when a
		/// handler no longer sets them.
		/// </summary>
		public bool HighPriority { get; set; }
	}
	public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

	public partial class GridView : ColumnView {
		public GridView() {
			OptionsCustomization = new GridOptionsCustomization(this);
			SortInfo = new GridColumnSortInfoCollection(this);
		}
		public GridView(GridControl grid) : this() { grid.MainView = this; }
		public GridOptionsCustomization OptionsCustomization { get; }
		public GridOptionsView OptionsView { get; } = new GridOptionsView();
		public GridColumnSortInfoCollection SortInfo { get; }
		public GridGroupSummaryItemCollection GroupSummary { get; } = new GridGroupSummaryItemCollection();
		public event RowStyleEventHandler RowStyle;
		public event Base.RowCellCustomDrawEventHandler CustomDrawCell;

		public GridHitInfo CalcHitInfo(Point pt) {
			var hit = GridControl.HitTest(pt.X, pt.Y);
			bool inRow = hit.RowIndex >= 0 && (hit.Type == DataGridViewHitTestType.Cell || hit.Type == DataGridViewHitTestType.RowHeader);
			return new GridHitInfo { HitPoint = pt, InRow = inRow, RowHandle = inRow ? hit.RowIndex : -1, Column = hit.ColumnIndex >= 0 ? Columns[hit.ColumnIndex] : null };
		}
		public override BaseViewInfo GetViewInfo() => new GridViewInfo(this);

		protected override void Hook(GridControl g) { base.Hook(g); g.RowPrePaint += PrePaint; g.CellPainting += CellPaint; }
		protected override void Unhook(GridControl g) { base.Unhook(g); g.RowPrePaint -= PrePaint; g.CellPainting -= CellPaint; }
		void PrePaint(object s, DataGridViewRowPrePaintEventArgs e) {
			if (RowStyle == null) return;
			var a = new RowStyleEventArgs(e.RowIndex);
			RowStyle(this, a);
			var style = GridControl.Rows[e.RowIndex].DefaultCellStyle;
			if (!a.Appearance.BackColor.IsEmpty) style.BackColor = a.Appearance.BackColor;
			if (!a.Appearance.ForeColor.IsEmpty) style.ForeColor = a.Appearance.ForeColor;
			if (a.Appearance.Font != null) style.Font = a.Appearance.Font;
		}
		void CellPaint(object s, DataGridViewCellPaintingEventArgs e) {
			if (CustomDrawCell == null || e.RowIndex < 0 || e.ColumnIndex < 0) return;
			var a = new Base.RowCellCustomDrawEventArgs(e.Graphics, e.CellBounds, e.RowIndex, Columns[e.ColumnIndex], e.Value) { Draw = () => e.Paint(e.ClipBounds, DataGridViewPaintParts.All) };
			CustomDrawCell(this, a);
			e.Handled = a.Handled;
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo {
	public class GridHitInfo {
		public Point HitPoint { get; set; }
		public bool InRow { get; set; }
		public int RowHandle { get; set; } = -1;
		public GridColumn Column { get; set; }
	}
	public class GridViewInfo : BaseViewInfo {
		internal GridViewInfo(GridView view) : base(view) { }
		GridControl Grid => View.GridControl;
		public int ColumnRowHeight => Grid.ColumnHeadersVisible ? Grid.ColumnHeadersHeight : 0;
		public int CalcRowHeight(Graphics g, int rowHandle, int minHeight, int level) =>
			Math.Max(minHeight, rowHandle >= 0 && rowHandle < Grid.Rows.Count ? Grid.Rows[rowHandle].Height : Grid.RowTemplate.Height);
	}
}

namespace DevExpress.XtraGrid.Views.Grid.Drawing {
	public class GridPainter {
		public GridPainter(GridView view) { View = view; }
		public GridView View { get; }
	}
}

namespace DevExpress.XtraTreeList.Columns {
	public class TreeListOptionsColumn { public bool AllowSort { get; set; } = true; }
	public class TreeListColumn {
		public string FieldName { get; set; }
		public string Caption { get; set; }
		public bool Visible { get; set; } = true;
		public int SortIndex { get; set; } = -1;
		public SortOrder SortOrder { get; set; }
		public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
	}
	public class TreeListColumnCollection : List<TreeListColumn> {
		public TreeListColumn this[string fieldName] => Find(c => c.FieldName == fieldName);
	}
}

namespace DevExpress.XtraTreeList {
	using DevExpress.XtraTreeList.Columns;
	/// <summary>A tree view with column settings; ClearSorting resets the columns' sort.</summary>
	public class TreeList : TreeView {
		public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();
		public void ClearSorting() { foreach (var c in Columns) { c.SortIndex = -1; c.SortOrder = SortOrder.None; } }
	}
}
